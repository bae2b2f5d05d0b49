using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace EvlaZo.Common
{
    /// <summary>
    /// Reachability of a URL's host. The form argument is not needed by the checks.
    /// </summary>
    public class NetHelper
    {
        private const int TIMEOUT = 3000;

        /// <summary>
        /// True when the URL's host answers one ping.
        /// </summary>
        public static bool IsConnectPing(Form form, string url)
        {
            return Ping(url, 1, TIMEOUT);
        }

        /// <summary>
        /// True when a TCP connection to the URL's host and port opens within the timeout.
        /// </summary>
        public static bool IsConnect(Form form, string url)
        {
            try
            {
                Uri uri = new Uri(url);
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult ar = client.BeginConnect(uri.Host, uri.Port, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(TIMEOUT))
                    {
                        return false;
                    }
                    client.EndConnect(ar);
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.UserErr("IsConnect - [ " + url + " ] is not reachable.  " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Pings the host of the URL (or the string itself when it is a bare host name) up to
        /// count times; true as soon as one reply comes back.
        /// </summary>
        public static bool Ping(string url, int count, int timeoutMs)
        {
            try
            {
                Uri uri;
                string host = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.Host : url;
                using (Ping ping = new Ping())
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (ping.Send(host, timeoutMs).Status == IPStatus.Success)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Ping - [ " + url + " ] failed.  " + e.Message);
            }
            return false;
        }
    }
}
