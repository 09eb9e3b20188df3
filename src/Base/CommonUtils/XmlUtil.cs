/*
 * Round-trips objects through XML text with XmlSerializer over in-memory UTF-8 streams. Both
 * methods swallow every exception and return null, so callers must treat null as failure.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace W.Client.Base.CommonUtils
{
    public class XMLUtil
    {
        /// <summary> 
        /// 序列化对象为XML 
        /// </summary> 
        /// <typeparam name="T"></typeparam> 
        /// <param name="serialObject">实体对象</param> 
        /// <returns>xml字符串</returns> 
        public static string Serializer<T>(T serialObject) where T : class
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

                //创建序列化的实例 
                MemoryStream ms = new MemoryStream();
                // UTF8Encoding(false) writes no byte-order mark, so the returned string does not
                // begin with an invisible U+FEFF character and can go straight back into
                // Deserialize.
                XmlTextWriter xmlWriter = new XmlTextWriter(ms, new UTF8Encoding(false));
                xmlSerializer.Serialize(xmlWriter, serialObject);
                //序列化对象 
                xmlWriter.Close();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception )
            {
                return null;
            }
        }


        /// <summary> 
        /// XML字符串还原为对象 
        /// </summary> 
        /// <typeparam name="T"></typeparam> 
        /// <param name="str">字符串</param> 
        /// <returns></returns> 
        public static T Deserialize<T>(string str) where T : class
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

                //创建序列化的实例 
                StreamReader stream = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(str)), Encoding.UTF8);
                //还原对象 
                return (T)xmlSerializer.Deserialize(stream);
            }
            catch (Exception )
            {
                return null;
            }
        }
    }
}
