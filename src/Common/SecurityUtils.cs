using System;
using System.Text;

namespace Common
{
    public static class SecurityUtils
    {
        /// <summary>The lower-case hex MD5 of the UTF-8 bytes of the text.</summary>
        public static string MD5(string text)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder hex = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        /// <summary>The MD5 of a fresh random value.</summary>
        public static string RandomMD5()
        {
            return MD5(Guid.NewGuid().ToString());
        }
    }
}
