/*
 * Keeps one object per type in a static cache and persists it as XML with DataContractSerializer.
 * Get<T> loads the object from disk on first use and, when no readable file exists, creates it
 * with Activator; Save<T> writes it back. The file name is the lowercase hex MD5 of the type's
 * full name, in the current working directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace W.Client.Utils
{
    public class SerializeUtils
    {
        private static Dictionary<Type, object> dic = new Dictionary<Type, object>();
        public static T Get<T>()
        {
            if (!dic.ContainsKey(typeof(T)))
            {
                dic[typeof(T)] = null;
            }
            if (dic[typeof(T)] == null)
            {
                dic[typeof(T)] = Deserialize<T>();
            }

            if (dic[typeof(T)] == null)
            {
                dic[typeof(T)] = Activator.CreateInstance(typeof(T));
            }

            return (T)dic[typeof(T)];
        }

        public static void Save<T>()
        {
            if (!dic.ContainsKey(typeof(T)) || dic[typeof(T)] == null)
            {
                // Nothing is cached yet, so Get loads or creates the object first, and a file is
                // written even for a type that was never requested.
                Serialize(Get<T>());
                return;
            }
            Serialize(dic[typeof(T)]);
        }

        public static void Serialize(object graph)
        {
            // Uses the runtime type, so a derived object is written under the derived type's name,
            // a file Deserialize<T> for a base T does not open.
            string fileName = Md5(graph.GetType().FullName);
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                var serializer = new DataContractSerializer(graph.GetType());
                serializer.WriteObject(fs, graph);
            }
        }

        public static T Deserialize<T>()
        {
            string fileName = Md5(typeof(T).FullName);
            try
            {
                using (var fs = new FileStream(fileName, FileMode.Open))
                {
                    var serializer = new DataContractSerializer(typeof(T));
                    return (T)serializer.ReadObject(fs);
                }
            }
            catch (Exception)
            {
                // A missing file or XML that no longer matches the type both end up here.
                return default;
            }
        }

        private static String Md5(Type type)
        {
            return Md5(type.FullName);
        }

        /// <summary>
        /// 计算字符串的MD5值
        /// </summary>
        private static String Md5(String str)
        {
            MD5 md5 = MD5.Create();
            // The 16 hash bytes become 32 hex characters below.
            byte[] retVal = md5.ComputeHash(Encoding.Default.GetBytes(str));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
