using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace W.Client.Utils
{
    /// <summary>
    /// DES 加密解密：密钥和向量都取 key 的前 8 个字节，密文为 Base64 文本
    /// </summary>
    public class EncryptClass
    {
        public static string DESEncrypt(string text, string key)
        {
            using (var des = CreateDes(key))
            {
                byte[] input = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(Transform(des.CreateEncryptor(), input));
            }
        }

        public static string DESDecrypt(string text, string key)
        {
            using (var des = CreateDes(key))
            {
                byte[] output = Transform(des.CreateDecryptor(), Convert.FromBase64String(text));
                return Encoding.UTF8.GetString(output);
            }
        }

        private static DES CreateDes(string key)
        {
            byte[] keyBytes = new byte[8];
            Array.Copy(Encoding.UTF8.GetBytes(key), keyBytes, Math.Min(8, Encoding.UTF8.GetByteCount(key)));
            var des = DES.Create();
            des.Key = keyBytes;
            des.IV = keyBytes;
            return des;
        }

        private static byte[] Transform(ICryptoTransform transform, byte[] input)
        {
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
