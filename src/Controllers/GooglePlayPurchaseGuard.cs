/*
 * Checks a purchase by verifying its RSA signature, decoded from base64, over the UTF-8 bytes of
 * the purchase JSON with a SHA-1 digest and a public key in .NET XML form. Returns true only on a
 * match; a malformed key or signature string throws inside the try, is logged and yields false.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Controllers
{
    public static class GooglePlayPurchaseGuard
    {
        public static bool Verify(string purchaseJson, string base64Signature, string xmlPublicKey)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                try
                {
                    rsa.FromXmlString(xmlPublicKey);
                    byte[] signature = Convert.FromBase64String(base64Signature);

                    
                    SHA1Managed sha = new SHA1Managed();
                    byte[] data = Encoding.UTF8.GetBytes(purchaseJson);

                    return rsa.VerifyData(data, sha, signature);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }

                return false;
            }
            
        }
    }
}
