using System;
using System.Security.Cryptography;
using System.Text;

namespace RefreshTimeRegisterYpt
{
    /// <summary>
    /// AES 加密：密钥取 key 的 UTF-8 字节，补足或截成 32 字节，ECB 模式，密文为 Base64 文本
    /// </summary>
    public class AES
    {
        public static string AESEncrypt(string text, string key)
        {
            byte[] keyBytes = new byte[32];
            byte[] given = Encoding.UTF8.GetBytes(key);
            Array.Copy(given, keyBytes, Math.Min(32, given.Length));
            using (var aes = Aes.Create())
            {
                aes.Key = keyBytes;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                byte[] input = Encoding.UTF8.GetBytes(text);
                byte[] output = aes.CreateEncryptor().TransformFinalBlock(input, 0, input.Length);
                return Convert.ToBase64String(output);
            }
        }
    }
}
