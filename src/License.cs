/*
 * Checks and issues license strings that are DES-encrypted and Base64-encoded, keyed by the first
 * eight characters of a key with the shared Keys array as IV. A decrypted license has the form
 * "hardware,date,months". CheckLicense accepts it only if the hardware ID matches and the months
 * value is zero or the date plus that many months has not passed. Encrypt and Decrypt return their
 * input unchanged on failure, while CheckLicense treats a failed decryption as rejection.
 */
namespace JALNENOR.Helper.Common
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class License
    {
        // Methods
        public static bool CheckLicense(string HardwareID, string encryptKey, string license)
        {
            string str = DecryptOrNull(license, encryptKey);
            if (str == null)
            {
                return false;
            }
            string[] strArray = str.Split(new char[] { ',' });
            // Here flag true means reject: there must be exactly three fields, and the first must
            // equal HardwareID exactly (case-sensitive).
            bool flag = strArray.Length != 3 || !(HardwareID == strArray[0]);
            if (!flag)
            {
                try
                {
                    // If either field does not parse, the exception is swallowed and the method
                    // returns false.
                    DateTime time = Convert.ToDateTime(strArray[1]);
                    int num = Convert.ToInt32(strArray[2]);
                    // A month count of zero means the license never expires.
                    flag = num != 0;
                    if (!flag)
                    {
                        return true;
                    }
                    // Valid while now is at or before the start date plus num months; for example,
                    // a start date with 12 months passes until a year later.
                    flag = !(time.AddMonths(num) >= DateTime.Now);
                    if (!flag)
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }
            return false;
        }

        private static string Decrypt(string decryptString, string decryptKey)
        {
            return DecryptOrNull(decryptString, decryptKey) ?? decryptString;
        }

        private static string DecryptOrNull(string decryptString, string decryptKey)
        {
            try
            {
                // A key shorter than eight characters, or one whose eight characters are not eight
                // UTF-8 bytes, throws here and yields null.
                byte[] bytes = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                byte[] inArray = Convert.FromBase64String(decryptString);
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream stream = new CryptoStream(memoryStream, new DESCryptoServiceProvider().CreateDecryptor(bytes, Keys), CryptoStreamMode.Write);
                stream.Write(inArray, 0, inArray.Length);
                // With a wrong key, padding removal usually fails here and the catch returns null.
                stream.FlushFinalBlock();
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            catch
            {
                return null;
            }
        }

        private static string Encrypt(string encryptString, string encryptKey)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                // The same IV as DecryptOrNull, so both must use Keys for a round trip.
                byte[] rgbIV = Keys;
                byte[] buffer = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream stream = new CryptoStream(memoryStream, provider.CreateEncryptor(bytes, rgbIV), CryptoStreamMode.Write);
                stream.Write(buffer, 0, buffer.Length);
                stream.FlushFinalBlock();
                return Convert.ToBase64String(memoryStream.ToArray());
            }
            catch
            {
                // On failure the plain input is returned, so the result is not always Base64.
                return encryptString;
            }
        }

        public static string GetLicense(string text1, string text2)
        {
            return Encrypt(text1, text2);
        }

        public static string GetCode(string text1, string text2)
        {
            return Decrypt(text1, text2);
        }

        // Fields
        private static byte[] Keys = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
    }
}
