using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using NetCoreServer;
using UnityEngine;

/// <summary>
/// The game servers' certificate (PEM), loaded by Config from Resources. The TLS sockets trust
/// exactly this certificate.
/// </summary>
public class SslCertificateAsset : ScriptableObject
{
    public string certificatePem;

    public SslContext GetContext()
    {
        var trusted = X509Certificate2.CreateFromPem(certificatePem);
        return new SslContext(SslProtocols.Tls12 | SslProtocols.Tls13, (sender, certificate, chain, errors) =>
            certificate != null && certificate.GetCertHashString() == trusted.GetCertHashString());
    }
}
