/*
 * Reads typed fields from LitJson objects, with missing fields mapped to null or zero, repeats the
 * AES helpers of IAPSecurity, and reads or writes whole files under
 * Application.persistentDataPath. IAPMono relies on GetJsonString for every request field and
 * reply code.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;
namespace Syrolor.IAP
{
    public class IAPUtils
    {
        /// <summary>
        /// Returns null when data is null or lacks the key, otherwise the value's ToString, so a
        /// numeric 0 and the string "0" both compare equal to "0".
        /// </summary>
        public static string GetJsonString(JsonData data, string name)
        {
            string value = null;
            if (data != null && data.Keys.Contains(name))
            {
                value = data[name].ToString();
            }
            return value;
        }

        /// <summary>
        /// A missing field gives 0; a present value is parsed from its text, so "12" gives 12 and
        /// non-numeric text throws FormatException.
        /// </summary>
        public static int GetJsonInt(JsonData data, string name)
        {
            int value = 0;
            if (data != null && data.Keys.Contains(name))
            {
                value = Convert.ToInt32(data[name].ToString());
            }
            return value;
        }

        /// <summary>
        /// Works like GetJsonInt but with 64 bits, so "3000000000", which would overflow Int32,
        /// reads here.
        /// </summary>
        public static long GetJsonLong(JsonData data, string name)
        {
            Int64 value = 0;
            if (data != null && data.Keys.Contains(name))
            {
                value = Convert.ToInt64(data[name].ToString());
            }
            return value;
        }

		/// <summary>
		/// Uses the same mode, padding, sizes and IV text as IAPSecurity.AESEncrypt, so output from
		/// either decrypts with the other under the same key.
		/// </summary>
		public static byte[] Encrypt(string key, byte[] plain)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            rDel.KeySize = 128;
            rDel.BlockSize = 128;
            rDel.Key = Encoding.UTF8.GetBytes(key);
            rDel.IV = Encoding.UTF8.GetBytes("0102030405060708");

            ICryptoTransform cTransform = rDel.CreateEncryptor();
            return cTransform.TransformFinalBlock(plain, 0, plain.Length);
        }

        public static byte[] Decrypt(string key, byte[] cipher)
        {
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            rDel.KeySize = 128;
            rDel.BlockSize = 128;
            rDel.Key = Encoding.UTF8.GetBytes(key);
            rDel.IV = Encoding.UTF8.GetBytes("0102030405060708");
            ICryptoTransform cTransform = rDel.CreateDecryptor();

            return cTransform.TransformFinalBlock(cipher, 0, cipher.Length);
        }

        /// <summary>
        /// Any failure, such as a missing file, returns null instead of throwing.
        /// </summary>
        public static byte[] Read(String name)
        {
			try {
				string savePath = Application.persistentDataPath + "/" + name;
            	byte[] buffer = System.IO.File.ReadAllBytes(savePath);
            	return buffer;
			}
			catch {
				return null;
			}
        }
        /// <summary>
        /// Overwrites the whole file; any exception is caught and reported as false.
        /// </summary>
        public static bool Write(String name, byte[] data)
        {
            try {
				string savePath = Application.persistentDataPath + "/" + name;
            	System.IO.File.WriteAllBytes(savePath, data);
            	return true;
			}
			catch {
				return false;
			}
        }
    }
}
