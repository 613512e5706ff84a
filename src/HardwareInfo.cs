/*
 * Derives a per-machine serial number. Computer joins the machine name, processor count and sorted
 * MAC addresses, and GenerateSerialNum hashes that text into the static strSerialNum. Both must be
 * called on the same instance, with Computer first.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace PritaBex
{
    /// <summary>
    ///     本机硬件信息与序列号
    /// </summary>
    internal class HardwareInfo
    {
        //本机序列号，IsVIP()用它查询
        public static string strSerialNum = "";

        private string strInfo = "";

        /// <summary>
        ///     收集本机信息：机器名、处理器数、MAC地址
        /// </summary>
        public void Computer()
        {
            var strMacs = NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(s => s.Length > 0)
                .OrderBy(s => s);
            strInfo = Environment.MachineName + "|" + Environment.ProcessorCount + "|" + string.Join(",", strMacs);
        }

        /// <summary>
        ///     由本机信息生成序列号（哈希）
        /// </summary>
        public void GenerateSerialNum()
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(strInfo));
                // Keeps the first 10 of the 32 hash bytes, giving 20 uppercase hex characters.
                strSerialNum = string.Concat(hash.Take(10).Select(b => b.ToString("X2")));
            }
        }
    }
}
