/*
 * Encrypts a string to Base64 text and decrypts it with the same key string, so cipher bytes can
 * be kept where only text fits; Encrypt writes the IV first and Decrypt reads it back from there.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WorkWithFiles {
    // AES-256 (CBC): the key is the SHA-256 of the key string, the random IV goes before the cipher text, all in Base64.
    public static class AES {
        public static string Encrypt(string plain, string key) {
            using (var aes = Aes.Create()) {
                aes.Key = GetKey(key);
                using (var output = new MemoryStream()) {
                    // The IV is written before any cipher bytes, because Decrypt takes the first
                    // block-size bytes as the IV.
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
                        var bytes = Encoding.UTF8.GetBytes(plain);
                        crypto.Write(bytes, 0, bytes.Length);
                    }
                    // ToArray runs after the CryptoStream is disposed, which writes the final
                    // padded block; ToArray still works on the closed MemoryStream.
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string cipher, string key) {
            var data = Convert.FromBase64String(cipher);
            using (var aes = Aes.Create()) {
                aes.Key = GetKey(key);
                // BlockSize is in bits, 128 for AES, so the IV is 16 bytes.
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor()) {
                    // A wrong key or altered text usually fails the padding check and throws a
                    // CryptographicException.
                    var bytes = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(bytes);
                }
            }
        }

        private static byte[] GetKey(string key) {
            using (var sha = SHA256.Create()) {
                // Hashing turns a key string of any length into the 32 bytes that AES-256 needs.
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
        }
    }
}
