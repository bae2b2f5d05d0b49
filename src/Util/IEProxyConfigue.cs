/*
 * Reads and writes the current user's Internet Settings proxy values in the registry by running
 * reg commands in a hidden cmd.exe through ExcuteCmd, which returns only the output lines that
 * mention ProxyEnable or ProxyServer. setProxy writes ProxyServer as host:port, enableProxy writes
 * ProxyEnable as 1 or 0, and deleteProxy removes ProxyServer. isOpenProxy and getProxyHostAndPort
 * query those values and parse the returned lines. toProxySettings turns the same settings into
 * the ProxySettings used for HTTP calls. Each failure is logged and reported as false or null
 * rather than thrown.
 */
namespace EvlaZo.Util
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using EvlaZo.Http.Client;

    public class IEProxyConfigue
    {
        public static bool setProxy(string host, string port)
        {
            // Values holding cmd-special characters are refused before any command is built. Null
            // or empty values pass, so two nulls would write ProxyServer as ":".
            if (!isSafeArgument(host) || !isSafeArgument(port))
            {
                Log.UserErr("set proxy[" + host + ":" + port + "]: invalid characters");
                return false;
            }
            try
            {
                // The value is wrapped in quotes, and /f makes reg overwrite an existing value
                // without asking for confirmation.
                string str = "reg add \"HKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\" /v ProxyServer /d \"" + host + ":" + port + "\" /f";
                ExcuteCmd(str);
            }
            catch (Exception exception)
            {
                // The method returns false only when ExcuteCmd throws; the reg output itself is
                // not checked.
                Log.UserErr("set proxy[" + host + ":" + port + "]:" + exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The proxy the HTTP calls use (Form_Control.proxySettings): null when the proxy is off or
        /// no port is set, e.g. (true, "127.0.0.1", "8080") gives 127.0.0.1 port 8080.
        /// </summary>
        public static ProxySettings toProxySettings(bool enable, string host, string port)
        {
            int portValue;
            // TryParse fails on null, empty or non-numeric ports such as "abc", which gives null;
            // the host is passed on unchecked.
            if (!enable || !int.TryParse(port, out portValue))
            {
                return null;
            }
            return new ProxySettings(host, portValue);
        }

        private static bool isSafeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            // Refuses quotes, the cmd operators & | < > ^, the % used for variable expansion, and
            // line breaks, any of which would change the command line built around the value.
            return value.IndexOfAny(new char[] { '"', '&', '|', '<', '>', '^', '%', '\r', '\n' }) < 0;
        }


        public static bool enableProxy(bool enable)
        {
            try
            {
                // Example: enable true gives "/d 1" as a REG_DWORD, and false gives "/d 0".
                string str = "reg add \"HKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\" /v ProxyEnable /t REG_DWORD /d " + (enable ? 1 : 0) + " /f";
                ExcuteCmd(str);
            }
            catch (Exception exception)
            {
                Log.UserErr("enable proxy: " + exception.Message);
                return false;
            }
            return true;
        }

        public static bool deleteProxy()
        {
            try
            {
                string str = "reg delete \"HKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\" /v ProxyServer /f";
                
                ExcuteCmd(str);
            }
            catch (Exception exception)
            {
                Log.UserErr("delete proxy: " + exception.Message);
                return false;
            }
            return true;
        }

        public static List<string> ExcuteCmd(string cmd)
        {
            // Trailing & characters are dropped and "&exit" is appended so cmd.exe quits after the
            // command, which ends standard output and lets the read loop below finish; e.g. "reg
            // query X&" becomes "reg query X&exit".
            cmd = cmd.Trim().TrimEnd(new char[] { '&' }) + "&exit";
            Process localProcess = new Process();
            localProcess.StartInfo.FileName = "cmd.exe";
            localProcess.StartInfo.CreateNoWindow = true;
            localProcess.StartInfo.UseShellExecute = false;
            localProcess.StartInfo.RedirectStandardInput = true;
            localProcess.StartInfo.RedirectStandardOutput = true;
            localProcess.StartInfo.RedirectStandardError = true;
            localProcess.Start();
            localProcess.BeginErrorReadLine();
            localProcess.StandardInput.WriteLine(cmd);
            localProcess.StandardInput.AutoFlush = true;

            StreamReader sReader = localProcess.StandardOutput;
            string str = "";
            List<string> list = new List<string>();
            // Standard error is drained in the background, so a command with much error output
            // cannot block cmd.exe while standard output is read here before WaitForExit.
            while (!sReader.EndOfStream)
            {
                str = sReader.ReadLine();
                // Keeps only non-empty lines naming ProxyEnable or ProxyServer, and skips the line
                // where cmd echoes the command itself after its prompt.
                if (!str.Contains(cmd) 
                    && str != string.Empty 
                    && (str.Contains("ProxyEnable")
                    || str.Contains("ProxyServer")))
                {
                    list.Add(str);
                }
            }
            // Reached once standard output has ended, so waiting here doesn't block on unread
            // output.
            localProcess.WaitForExit();
            localProcess.Close();
            return list;
        }

        public static bool isOpenProxy()
        {
            try
            {
                string[] strArray;
                List<string> list = ExcuteCmd("reg QUERY \"HKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\" /v ProxyEnable");
                // An empty list, as when the value is missing and reg reports only on standard
                // error, falls through to return false.
                if ((strArray = list.ToArray()) != null && strArray.Length > 0)
                {
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string str = strArray[i];
                        Log.UserInfo("Is proxy valid: " + str);
                        str = str.ToLower();
                        if (str.Contains("proxyenable") )
                        {
                            string[] strArray2;
                            // Example: "    proxyenable    reg_dword    0x1" splits into empty
                            // tokens and words. The first token starting with 0x1 returns true,
                            // and one starting with 0x0 returns false.
                            if ((strArray2 = str.Split(new char[] { ' ' })) != null &&
                                strArray2.Length > 0)
                            {
                                for (int j = 0; j < strArray2.Length; j++)
                                {
                                    string str2 = strArray2[j];
                                    if(str2 != string.Empty)
                                    {
                                        if (str2.StartsWith("0x1"))
                                            return true;
                                        if (str2.StartsWith("0x0"))
                                            return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.UserErr("Is proxy valid: " + exception.Message);
                return false;
            }
            return false;
        }

        public static string getProxyHostAndPort()
        {
            string result = null;
            try
            {
                string[] strArray;
                
                List<string> list = ExcuteCmd("reg QUERY \"HKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\" /v ProxyServer");
                if ((strArray = list.ToArray()) != null && strArray.Length > 0)
                {
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string str = strArray[i];
                        Log.UserInfo("Get proxy host and port: " + str);
                        str = str.ToLower();
                        if (str.Contains("proxyserver"))
                        {
                            string[] strArray2;
                            if ((strArray2 = str.Split(new char[] { ' ' })) != null && strArray2.Length > 0)
                            {
                                for (int j = 0; j < strArray2.Length; j++)
                                {
                                    string str2 = strArray2[j];
                                    if (str2 != string.Empty 
                                        && str2.Contains(":"))
                                     {
                                         result = str2;
                                         return result;
                                     }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.UserErr("Get proxy host and port: " + exception.Message);
                return result;
            }
            return result;
        }

    }
}
