/*
 * Reports details that identify this machine: a MAC address found through WMI, and an IPv4 address
 * checked against a dotted-quad pattern. GetIP tries ASP.NET request data first, then the host's
 * DNS addresses, and falls back to the loopback address when it finds nothing valid.
 */
using System;
using System.Management;
using System.Net;
using System.Web;
using System.Text.RegularExpressions;

namespace W.Client.Utils
{
    public class GetLocalPCInfo
    {
        /// <summary>
        /// 获取当前物理地址
        /// </summary>
        /// <returns></returns>
        public static string GetMediaAccessControlAddress()
        {
            // Stays empty when no adapter is IP-enabled.
            string mac = "";
            using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            using (ManagementObjectCollection moc = mc.GetInstances())
            {
                foreach (ManagementObject mo in moc)
                {
                    // The first IP-enabled adapter in WMI's enumeration order wins, and the others
                    // are ignored.
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }
                }
            }
            return mac;
        }
        /// <summary>
        /// 获取Ip地址
        /// </summary>
        /// <returns></returns>
        public static string GetIP()
        {
            // Outside an ASP.NET request, as in this client, the address is this machine's own.
            string result = HttpContext.Current?.Request.UserHostAddress;
            if (string.IsNullOrEmpty(result))
            {
                // Array.Find keeps the first host address that matches the IPv4 pattern, so IPv6
                // addresses are passed over.
                result = HttpContext.Current?.Request.ServerVariables["REMOTE_ADDR"] ?? Array.Find(Dns.GetHostAddresses(Dns.GetHostName()), a => IsIP(a.ToString()))?.ToString();
            }
            // Even a request-supplied address must pass the pattern, so an IPv6 address also ends
            // in 127.0.0.1.
            if (!string.IsNullOrEmpty(result) && IsIP(result))
            {
                return result;
            }
            return "127.0.0.1";
        }
        /// <summary>
        /// 是否是IP
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool IsIP(string ip)
        {
            return Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
        }
    }
}
