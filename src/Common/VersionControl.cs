using System.Reflection;

namespace EvlaZo.Common
{
    /// <summary>
    /// 客户端版本
    /// </summary>
    public static class VersionControl
    {
        /// <summary>
        /// The assembly version, a.b.c.d.
        /// </summary>
        public static string GetTCGVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
