/*
 * Saves and loads XML documents encrypted with Rijndael, using one key and IV set once for the
 * whole process. SaveEncryptedDoc and LoadEncryptedDoc apply the same key and IV, so a file
 * written by one can be read back by the other.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace R75Viewer.Model
{
    public class EncryptionHandler
    {
        private static readonly byte[] Key;
        private static readonly byte[] Iv;

        /// <summary>
        /// Runs once before first use; an invalid Base64 string makes FromBase64String throw, so
        /// the type fails to initialize.
        /// </summary>
        static EncryptionHandler()
        {
            Key = Convert.FromBase64String("<BASE64_ENCRYPTION_KEY>");
            Iv = Convert.FromBase64String("<BASE64_ENCRYPTION_IV>");
        }

        public static void SaveEncryptedDoc(string filename, XDocument doc)
        {
            var alg = new RijndaelManaged();
            alg.Key = Key;
            alg.IV = Iv;
            var crypto = alg.CreateEncryptor(alg.Key, alg.IV);

            using (var fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                // The CryptoStream is disposed before the FileStream, which writes the final
                // padded block into the file before it closes.
                using(var cs = new CryptoStream(fs, crypto, CryptoStreamMode.Write))
                {
                    doc.Save(cs);
                }
            }
        }

        public static XDocument LoadEncryptedDoc(string filename)
        {
            var alg = new RijndaelManaged();
            alg.Key = Key;
            alg.IV = Iv;
            var crypto = alg.CreateDecryptor(alg.Key, alg.IV);

            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                using (var cs = new CryptoStream(fs, crypto, CryptoStreamMode.Read))
                {
                    return XDocument.Load(cs);
                }
            }
        }
    }
}
