/*
 * Wraps one Aes instance whose key and IV are recomputed whenever SecretKey or Salt changes.
 * Encrypt and Decrypt create a new transform on each call and work over the given byte range with
 * the Aes defaults (CBC mode, PKCS7 padding).
 */
using System.Security.Cryptography;
using System.Text;

namespace DalsaVo
{
    /// <summary>
    /// AES cipher: the key is the SHA-256 of SecretKey and the IV the MD5 of Salt (UTF-8).
    /// </summary>
    public class SecurityCode
    {
        private readonly Aes aes = Aes.Create();
        private string secretKey = "";
        private string salt = "";

        public SecurityCode()
        {
            derive();
        }

        public string SecretKey
        {
            get { return secretKey; }
            // Null is stored as empty text, so derive always has a string to hash.
            set { secretKey = value ?? ""; derive(); }
        }

        public string Salt
        {
            set { salt = value ?? ""; derive(); }
        }

        public byte[] Encrypt(byte[] data, int offset, int count)
        {
            using (ICryptoTransform t = aes.CreateEncryptor())
                return t.TransformFinalBlock(data, offset, count);
        }

        public byte[] Decrypt(byte[] data, int offset, int count)
        {
            using (ICryptoTransform t = aes.CreateDecryptor())
                return t.TransformFinalBlock(data, offset, count);
        }

        public void SecurityClose()
        {
            aes.Clear();
        }

        private void derive()
        {
            using (SHA256 sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(secretKey));
            using (MD5 md5 = MD5.Create())
                aes.IV = md5.ComputeHash(Encoding.UTF8.GetBytes(salt));
        }
    }
}
