/*
 * Turns a day count or a string into hex text by encrypting it with one shared SecurityCode
 * instance, and turns such hex text back into a string or an integer. Each call sets the key and
 * the zero-padded salt on that static instance before encrypting or decrypting, so the key and
 * salt in effect are those of the latest call. Failures come back as an empty string or -1 instead
 * of exceptions.
 */
using System;
using System.Linq;
using System.Text;
using DalsaVo;

namespace TorriMex.Module.Controller.ViewModels.HY
{
    public class Security
    {
        /// <summary>
        /// One instance serves every method; its SecretKey and Salt are reassigned on each call.
        /// </summary>
        static DalsaVo.SecurityCode ens = new SecurityCode();

        /// <summary>
        /// 有效时间加密函数
        /// </summary>
        /// <param name="days">从今天开始的有效时间天数</param>
        /// <returns></returns>
        public static string EnText(string key, string salt, int days)
        {
            // The count is padded to at least four digits before encryption, e.g. 30 becomes
            // "0030" and 12345 stays "12345".
            string Text = transform(days.ToString().PadLeft(4, '0'), salt, key);
            return Text;

        }
        public static string EnTextString(string key, string salt, string days)
        {
            // Same padding on a string: "7" becomes "0007", while a longer string is kept whole.
            string Text = transform(days.ToString().PadLeft(4, '0'), salt, key);
            return Text;

        }
        /// <summary>
        /// 加密文本
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="salt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        static string EnText(string Text, string salt, string key)
        {
            StringBuilder sb = new StringBuilder();
            byte[] src = System.Text.Encoding.UTF8.GetBytes(Text);
            ens.SecretKey= key;
            // The salt is left-padded with '0' to at least 16 characters; a longer salt is used as
            // it is.
            ens.Salt = salt.PadLeft(16, '0');
            byte[] result = ens.Encrypt(src, 0, src.Length);
            foreach (var item in result)
            {
                // Each byte becomes two uppercase hex digits, e.g. 10 becomes "0A", so the output
                // is twice as long as the cipher bytes.
                sb.Append(item.ToString("X").PadLeft(2, '0'));
            }
            string s = sb.ToString();
            return s;
        }
        /// <summary>
        /// 解密文本
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="salt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string DeTextToString(string Text, string salt, string sKey)
        {
            ens.SecretKey = sKey;
            
            try
            {
                // Reads the text two hex digits at a time; an odd trailing character is dropped,
                // and a non-hex pair throws into the catch.
                byte[] src = new byte[Text.Length / 2];
                for (int i = 0; i < Text.Length / 2; i++)
                {
                    int n = Convert.ToInt32(Text.Substring(i * 2, 2), 16);
                    src[i] = (byte)n;
                }
                ens.SecretKey = sKey;
                ens.Salt = salt.PadLeft(16, '0');
                return System.Text.Encoding.UTF8.GetString(ens.Decrypt(src, 0, src.Length));
            }
            catch
            {
                // Any failure, including a null text or a decrypt error, yields an empty string.
                return string.Empty;
            }
        }
        /// <summary>
        /// 解密文本
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="salt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static int DeText(string Text, string salt, string sKey)
        {
            int result = 0;
            ens.SecretKey = sKey;
            try
            {
                byte[] src = new byte[Text.Length / 2];
                for (int i = 0; i < Text.Length / 2; i++)
                {
                    int n = Convert.ToInt32(Text.Substring(i * 2, 2), 16);
                    src[i] = (byte)n;
                }
                ens.SecretKey = sKey;
                ens.Salt = salt.PadLeft(16, '0');
                // The decrypted text must parse as an integer, e.g. "0030" gives 30; anything else
                // lands in the catch and returns -1.
                result = int.Parse(System.Text.Encoding.UTF8.GetString(ens.Decrypt(src, 0, src.Length)));
            }
            catch
            {
                result = -1;
            }
            return result;
        }
        /// <summary>
        /// 主体加密函数
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <returns></returns>
        static string transform(string input, string salt, string key)
        {
            string output = string.Empty;
            // Blank input returns an empty string without encrypting, and any exception during
            // encryption also yields an empty string.
            if (string.IsNullOrWhiteSpace(input))
            {
                return output;
            }
            try
            {
                return EnText(input, salt, key);
            }
            catch
            {
                return output;
            }
        }
    }
}
