using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace EvlaZo.Common
{
    /// <summary>
    /// 机器码
    /// </summary>
    public static class DeviceIdentifier
    {
        /// <summary>
        /// An id for this computer: the MD5 of the processor id, board and BIOS serial numbers and
        /// the machine name, written as a GUID in braces, e.g. "{1B2C...}". The same computer
        /// always gives the same id.
        /// </summary>
        public static string Value()
        {
            string source = WmiValue("Win32_Processor", "ProcessorId")
                + "|" + WmiValue("Win32_BaseBoard", "SerialNumber")
                + "|" + WmiValue("Win32_BIOS", "SerialNumber")
                + "|" + Environment.MachineName;
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
                return new Guid(hash).ToString("B").ToUpper();
            }
        }

        /// <summary>
        /// The first value of the property, or "" when WMI cannot give it (Mono, no rights).
        /// </summary>
        private static string WmiValue(string wmiClass, string property)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        return (mo[property] + "").Trim();
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("DeviceIdentifier - " + wmiClass + "." + property + " failed. " + e.Message);
            }
            return "";
        }
    }
}
