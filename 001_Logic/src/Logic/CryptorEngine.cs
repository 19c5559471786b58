using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace time.track.utils
{
    /// <summary>
    ///     The product's encryption of the employees' private fields (Triple DES, Base64 text), with the key of the program's SecurityKey setting.
    /// </summary>
    public static class CryptorEngine
    {
        private static readonly string SecurityKey = ConfigurationManager.AppSettings["SecurityKey"];

        public static string Decrypt(string text)
        {
            using (var md5 = MD5.Create())
            using (var des = new TripleDESCryptoServiceProvider { Key = md5.ComputeHash(Encoding.UTF8.GetBytes(SecurityKey)), Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
