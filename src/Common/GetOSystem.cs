using System;
using System.Management;

namespace EvlaZo.Common
{
    /// <summary>
    /// 操作系统名称
    /// </summary>
    public static class GetOSystem
    {
        public static string OSystemName = ReadOSystemName();

        /// <summary>
        /// The Caption of Win32_OperatingSystem, e.g. "Microsoft Windows 10 Pro". Where WMI is not
        /// there (Mono), Environment.OSVersion is used.
        /// </summary>
        private static string ReadOSystemName()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        return (mo["Caption"] + "").Trim();
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("GetOSystem - WMI failed. " + e.Message);
            }
            return Environment.OSVersion.VersionString;
        }
    }
}
