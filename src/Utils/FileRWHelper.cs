/*
 * Reads a text file line by line and returns only its last line, which is the whole content for a
 * single-line file; an empty file gives an empty string.
 */
using System;
using System.IO;

namespace W.Client.Utils
{
    public class FileRWHelper
    {
        /// <summary>
        /// 将单行txt文件转换成字符串
        /// </summary>        
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string FileToString(string filePath)
        {
            string result = "";
            try
            {
                string s;
                using (StreamReader sr = new StreamReader(filePath))
                {
                    while ((s = sr.ReadLine()) != null)
                    {
                        // Each line overwrites the one before it, so for the lines "a" and "b" the
                        // result is "b".
                        result = s;
                    }
                }
            }
            catch (Exception e1)
            {
                // Rethrows with only the message, so the original exception type and stack trace
                // are lost.
                throw new Exception(e1.Message);
            }
            return result;
        }
    }
}
