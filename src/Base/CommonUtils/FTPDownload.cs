/*
 * Downloads one file from an FTP server into a local folder, using a binary transfer with the
 * given credentials and copying the response into a new local file 2 KB at a time. The folder is
 * created when absent, and a file of the same name there is overwritten. A failure is shown in a
 * message box and not rethrown, so the caller gets no result either way.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;

namespace W.Client.Base.CommonUtils
{
    class FTPDownload
    {
        public static void Download(string sourceFilePath, string desFilePath, string fileName, string ftpUser, string ftpPwd)
        {
            FileStream outputStream = null;
            Stream ftpStream = null;
            FtpWebResponse response = null;
            FtpWebRequest request;
            try
            {
                if (!Directory.Exists(desFilePath))
                    Directory.CreateDirectory(desFilePath);
                // The remote address is sourceFilePath and fileName joined with a slash, so
                // sourceFilePath has to be an absolute URI with no trailing slash.
                request = (FtpWebRequest)WebRequest.Create(new Uri(sourceFilePath + "/" + fileName));
                request.Method = WebRequestMethods.Ftp.DownloadFile; ;
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(ftpUser, ftpPwd);
                //40秒超时
                request.Timeout = 40000;
                response = (FtpWebResponse)request.GetResponse();
                ftpStream = response.GetResponseStream();
                long cl = response.ContentLength;
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];
                string destPath = desFilePath + "\\" + fileName;
                outputStream = new FileStream(destPath, FileMode.Create);
                readCount = ftpStream.Read(buffer, 0, bufferSize);
                while (readCount > 0)
                {
                    outputStream.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }

                ftpStream.Close();
                outputStream.Close();
                response.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Closes only the streams that were opened before the failure; ones still null
                // were never reached.
                if (outputStream != null)
                {
                    outputStream.Close();
                }
                ftpStream?.Close();
                response?.Close();
            }
        }
    }
}
