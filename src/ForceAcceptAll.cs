/*
 * Accepts a server certificate only when it parses and X509Certificate2.Verify passes; any
 * exception rejects it.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine.Networking;

public class ForceAcceptAll : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        try
        {
            var certificate = new X509Certificate2(certificateData);
            return certificate.Verify();
        }
        catch
        {
            return false;
        }
    }
}
