/*
 * Zip and UnZip wrap text as gzip and then Base64, the form IAPClient and IAPMono use for every
 * server request and reply. The AES helpers encrypt and decrypt byte arrays with 128-bit blocks,
 * ECB mode and PKCS7 padding, keyed by the UTF-8 bytes of the key string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;

namespace Syrolor.IAP
{
    public class IAPSecurity
    {
        const string key128 = "0102030405060708";

        /// <summary>
        /// The key's UTF-8 bytes must be a valid AES key length; padding always adds 1 to 16 bytes,
        /// so 20 input bytes give 32 output bytes, and 16 also give 32.
        /// </summary>
        public static byte[] AESEncrypt(string key, byte[] plain)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            rDel.KeySize = 128;
            rDel.BlockSize = 128;
            rDel.Key = Encoding.UTF8.GetBytes(key);
            rDel.IV = Encoding.UTF8.GetBytes(key128);
            ICryptoTransform cTransform = rDel.CreateEncryptor();
            return cTransform.TransformFinalBlock(plain, 0, plain.Length);
        }

        /// <summary>
        /// Reverses AESEncrypt with the same settings; input whose length is not a multiple of 16,
        /// or whose padding is wrong, makes TransformFinalBlock throw.
        /// </summary>
        public static byte[] AESDecrypt(string key, byte[] cipher)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            rDel.KeySize = 128;
            rDel.BlockSize = 128;
            rDel.Key = Encoding.UTF8.GetBytes(key);
            rDel.IV = Encoding.UTF8.GetBytes(key128);
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            return cTransform.TransformFinalBlock(cipher, 0, cipher.Length);
        }

        public static string Zip(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            byte[] zip;
            using (MemoryStream mso = new MemoryStream())
            {
                using (GZipOutputStream so = new GZipOutputStream(mso))
                {
                    so.Write(bytes, 0, bytes.Length);
                    // The gzip stream is disposed before ToArray so that its trailer is in the
                    // buffer; MemoryStream.ToArray still works after the stream is closed.
                    so.Flush();
                }
                zip = mso.ToArray();
            }
            return Convert.ToBase64String(zip);
        }

        /// <summary>
        /// Input must be Base64 of gzip data; null or non-Base64 text makes
        /// Convert.FromBase64String throw.
        /// </summary>
        public static string UnZip(string value)
        {
            byte[] zip = Convert.FromBase64String(value);
            byte[] unzip;
            using (MemoryStream msi = new MemoryStream())
            {
                using (MemoryStream mi = new MemoryStream(zip))
                {
                    using (GZipInputStream sr = new GZipInputStream(mi))
                    {
                        myCopyTo(sr, msi);
                        unzip = msi.ToArray();
                    }
                }
            }
            return Encoding.UTF8.GetString(unzip);
        }

        /// <summary>
        /// Copies in 40 KB chunks until Read returns 0 at the end of the stream.
        /// </summary>
        static void myCopyTo(Stream current, Stream destination)
        {
            byte[] array = new byte[40 * 1024];
            int count;
            while ((count = current.Read(array, 0, array.Length)) != 0)
            {
                destination.Write(array, 0, count);
            }
        }
    }
}
