/*
 * Encrypts and decrypts strings with a key and IV loaded once from a resource and cached. Each
 * call builds its own Aes object and disposes it. Encryption goes from UTF-8 bytes to Base64 text,
 * and decryption reverses those steps. Bad Base64, wrong padding or a missing resource all throw
 * to the caller.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Brirovel.Common
{
    /// <summary>
    /// AES-256-CBC with PKCS7 over UTF-8 text, Base64 on the outside; key and IV come from the
    /// AesCrypto resource ({"key": base64, "iv": base64}), shared with the servers.
    /// </summary>
    public static class AesCrypto
    {
        private class KeyData
        {
            /// <summary>
            /// Lower-case field names so they match the JSON keys directly.
            /// </summary>
            public string key;
            public string iv;
        }

        private static KeyData _keyData;

        private static Aes Create()
        {
            // Loaded on first use and then reused for every call.
            if (_keyData == null)
            {
                _keyData = JsonConvert.DeserializeObject<KeyData>(Resources.Load<TextAsset>("AesCrypto").text);
            }

            var aes = Aes.Create();
            // The key's length selects the AES size: 32 bytes gives AES-256.
            aes.Key = Convert.FromBase64String(_keyData.key);
            aes.IV = Convert.FromBase64String(_keyData.iv);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public static string EncryptString(string plainText)
        {
            using (var aes = Create())
            using (var encryptor = aes.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string DecryptString(string cipherText)
        {
            using (var aes = Create())
            using (var decryptor = aes.CreateDecryptor())
            {
                var bytes = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
