/*
 * Runs a blocking UDP loop on port 12011 that reacts to text messages from devices on the network.
 * A local "exit" message closes the app. A "discover_device" query is answered with this PC's name
 * and VIP state. Messages with "type_connection" or "ip_address" start a WiFi or USB-type
 * connection through the main form's connection logic. Replies, when sent, go from a new
 * short-lived socket to the sender. The listening socket is static, so closeDatagramSocket, from
 * any thread, ends the loop by closing it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using EvlaZo.Common;
using Newtonsoft.Json.Linq;

namespace EvlaZo.BackgroundListener
{
    /// <summary>
    /// <para>This class is used to connect wifi automatically.</para>
    /// </summary>
    public class BackgroundRunnableListener
    {
        /// <summary>
        /// Only an "exit" message whose sender address equals this text closes the app.
        /// </summary>
        public static string LOCAL_ADDRESS = "127.0.0.1";

        public static string EXIT_APP_MSG = "exit";

        /// <summary>
        /// Set by closeDatagramSocket so the error from the deliberately closed socket is not
        /// logged as a failure.
        /// </summary>
        private static bool isManualClose = false;

        private static Socket sock;

        private Form_Control formControl;

        public BackgroundRunnableListener(Form_Control formControl)
        {
            this.formControl = formControl;
        }

        /// <summary>
        /// Blocks the calling thread until the socket is closed or fails. Each datagram is read
        /// into a 1024-byte buffer as UTF-8 and handled by the first matching branch. Errors inside
        /// one message are logged and the loop continues.
        /// </summary>
        public void StartListener()
        {
            try
            {
                Log.UserInfo("BackgroundRunnableListener lunch....");
                IPAddress ip = IPAddress.Parse("0.0.0.0");
                sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                sock.Bind(new IPEndPoint(ip, 12011));
                byte[] datagram = new byte[1024];
                EndPoint rmtDevice = new IPEndPoint(IPAddress.Any, 0);

                while (true)
                {
                    try
                    {
                        int res = sock.ReceiveFrom(datagram, ref rmtDevice);

                        string content = Encoding.UTF8.GetString(datagram, 0, res);
                        string ip_add = (rmtDevice as IPEndPoint).Address.ToString();
                        // Messages where "viewer" occurs after the first character are dropped
                        // before logging.
                        if (content.IndexOf("viewer") > 0)
                        {
                            continue;
                        }
                        Log.SystemInfo("The message[" + content + "] from " + ip_add ?? "");
                        if (StringHelper.EqualsIgnoreCase(content, EXIT_APP_MSG) && LOCAL_ADDRESS.Equals(ip_add))
                        {
                            //Exit main app.
                            formControl.ExitApp();
                            continue;
                        }

                        // The reply swaps the query for a type_connection field holding the same
                        // number the query sent under discover_device. It adds the device name
                        // read from QUICK_SCREEN_CONNECTNAME_PATH, or "PC_Client" when that file
                        // is missing, and the VIP flag. It is sent to the sender's address on port
                        // 12017.
                        if (content.IndexOf("discover_device") >= 0)
                        {
                            JObject json = JObject.Parse(content);
                            int type_connection = (int)json.GetValue("discover_device");
                            json.RemoveAll();
                            json.Add("type_connection", type_connection);
                            var packageDeviceName = File.Exists(Constants.QUICK_SCREEN_CONNECTNAME_PATH) ? File.ReadAllText(Constants.QUICK_SCREEN_CONNECTNAME_PATH, Encoding.UTF8) : null;

                            json.Add("name", packageDeviceName ?? "PC_Client");
                            json.Add("vip", formControl.getWebUserHandler().isVip());
                            //Build a new DatagramSocket for the following data.
                            Socket newSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                            IPAddress serverAddr = IPAddress.Parse((rmtDevice as IPEndPoint).Address.ToString());
                            IPEndPoint srcDatagramPacket = new IPEndPoint(serverAddr, 12017);
                            byte[] outData = Encoding.ASCII.GetBytes(json.ToString());
                            newSocket.SendTo(outData, srcDatagramPacket);
                            newSocket.Close();
                            newSocket = null;
                            continue;
                        }
                        if (content.IndexOf("type_connection") >= 0)
                        {
                            try
                            {
                                JObject json = JObject.Parse(content);
                                var type = (int)json.GetValue("type_connection");
                                // Only WIFI and BROADCAST types connect. The sender's address is
                                // used and -1 is passed for the control port, unlike the 12001
                                // used by the ip_address branch.
                                if (type == (int)DiscoverDeviceType.WIFI ||
                                        type == (int)DiscoverDeviceType.BROADCAST)
                                    ConnectionWifi(ip_add, -1, 12010, 12003, 12015,
                                            12012, true);
                            }
                            catch (Exception ue)
                            {
                                Log.UserErr("Ready to connect WIFI: " + ue.Message);
                            }
                        }
                        else if (content.IndexOf("ip_address") >= 0)
                        {
                            try
                            {
                                var json = JObject.Parse(content);
                                String imei = json["imei"].ToString();
                                String ipAddressCurr = json["ip_address"].ToString();
                                String apMac = json["ap_mac"].ToString();

                                Log.UserInfo("Background listener receive UDP message: " + json.ToString());
                                if (imei == null) continue;
                                // Just for sync with CameraConstants.pcSerialNumber
                                String pcSerialNumber = json["pc_serial_number"].ToString();
                                pcSerialNumber = pcSerialNumber.Replace("\\", "{");
                                pcSerialNumber = pcSerialNumber.Replace("/", "}");
                                pcSerialNumber = pcSerialNumber.Split(',')[0];

                                // Only messages whose product_name is exactly "EvlaZo" are acted
                                // on; any other ip_address message is logged as unknown.
                                if (json.ContainsKey("product_name") && json["product_name"].ToString().Equals("EvlaZo"))
                                {
                                    // Analysis Multiple MA common using in different PC at same time.
                                    int maversionOfTypeConnectionWifiEnablePing = 2;
                                    int maversionOfTypeConnectionP2PForWifi = 3;

                                    Log.UserInfo("User vip status: " + formControl.getWebUserHandler().isVip().ToString()); 
                                    // Screen casting is requested when either the "projection" or
                                    // the "projection_model" flag is true; both are parsed with
                                    // bool.Parse, so non-boolean text throws and is logged below.
                                    if ((json.ContainsKey("projection") && bool.Parse(json["projection"].ToString())) ||
                                        (json.ContainsKey("projection_model") && bool.Parse(json["projection_model"].ToString())))
                                    {
                                        #region ScreenCasting
                                        if (formControl.getWebUserHandler().isVip())
                                        {
                                            var deviceName = json["device_name"].ToString();
                                            var maTypeConnection = int.Parse(json["ma_status"].ToString());
                                            var connectionStatus =
                                                    bool.Parse(json["projection_connection_status"].ToString());
                                            if (bool.Parse(json["checkConnectionStatus"].ToString()))
                                            {
                                                // Demand check the connection status
                                                if (maTypeConnection == maversionOfTypeConnectionP2PForWifi
                                                        || (maTypeConnection == maversionOfTypeConnectionWifiEnablePing && connectionStatus))
                                                {
                                                    // Stabilization connection, just feedback to the device.
                                                    json.RemoveAll();
                                                    json.Add("connected_otherway", true);
                                                }
                                                else
                                                {
                                                    // Force the PC to connect the first connecting device.
                                                    ConnectionWifi(ipAddressCurr, 12001, 12010, 12003,
                                                            12015, 12012, true);
                                                }
                                            }
                                            else
                                            {
                                                // Force the PC to connect the first connecting device.
                                                ConnectionWifi(ipAddressCurr, 12001, 12010, 12003, 12015,
                                                        12012, true);
                                            }
                                        }
                                        else
                                        {
                                            // Non-vip, Android must update User with latest status. But will not connect it.
                                            json.RemoveAll();
                                            json.Add("vip_state", false);
                                        }
                                        // A reply is sent only when the JSON lacks "projection".
                                        // Every rewritten reply lacks it because RemoveAll cleared
                                        // it. An unchanged message lacks it only if it used
                                        // projection_model alone. So a VIP connect triggered by
                                        // "projection" sends no reply.
                                        if (!json.ContainsKey("projection"))
                                        {
                                            // Feed the result back to the device.
                                            Socket newSocketCasting = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                                            IPAddress serverAddrCasting = IPAddress.Parse(ipAddressCurr);
                                            IPEndPoint srcDatagramPacketCasting = new IPEndPoint(serverAddrCasting, 12016);
                                            byte[] outDataCasting = Encoding.ASCII.GetBytes(json.ToString());
                                            newSocketCasting.SendTo(outDataCasting, srcDatagramPacketCasting);
                                            newSocketCasting.Close();
                                            newSocketCasting = null;
                                        }
                                        #endregion ScreenCasting
                                    }
                                    else
                                    {
                                        #region Rebuild disconnected UDP service
                                        // Without casting, a reconnect is made only when this PC's
                                        // device id is non-empty and equals the normalised
                                        // pc_serial_number. It uses the USB-type connection with
                                        // screen port 12002 instead of 12003.
                                        String id = AppCenterConstant.getDeviceId();
                                        if (id != null && !"".Equals(id) && pcSerialNumber.Equals(id))
                                        {
                                            if (ipAddressCurr != null)
                                            {
                                                ConnectionWifi(ipAddressCurr, 12001, 12010, 12002,
                                                        12015, 12012, false);
                                            }
                                            else
                                            {
                                                Log.UserWarning("Address[" + ipAddressCurr + "] has been created, discard it!");
                                                json.RemoveAll();
                                                json.Add("connecting", true);
                                                Socket newSocketWifiOn = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                                                IPAddress serverAddrWifiOn = IPAddress.Parse(ipAddressCurr);
                                                IPEndPoint srcDatagramPacketWifiOn = new IPEndPoint(serverAddrWifiOn, 12016);
                                                byte[] outDataWifiOn = Encoding.ASCII.GetBytes(json.ToString());
                                                newSocketWifiOn.SendTo(outDataWifiOn, srcDatagramPacketWifiOn);
                                                newSocketWifiOn.Close();
                                                newSocketWifiOn = null;
                                            }
                                        }
                                        else
                                        {
                                            // A message aimed at another PC's serial is only
                                            // logged, with no reply.
                                            Log.UserErr("Wifi connect error, ready connection pcSerialNumber:" + pcSerialNumber + ", current pcSerialNumber:" + id);
                                        }
                                        #endregion Rebuild disconnected UDP service
                                    }
                                }
                                else
                                {
                                    Log.UserWarning("Receive unknown msg: " + json.ToString());
                                }
                            }
                            catch (Exception wifiUs)
                            {
                                Log.UserErr("Backgroud Wifi connection: " + wifiUs.Message);
                            }
                        }
                    }
                    catch (Exception udpReceiveEx)
                    {
                        // Closing sock through closeDatagramSocket makes ReceiveFrom throw, which
                        // exits the loop here; other receive errors are logged and the loop keeps
                        // reading.
                        if (sock == null || udpReceiveEx is ObjectDisposedException)
                            break;
                        Log.UserErr("Backgroud Wifi handle data:" + udpReceiveEx.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when setup fails, e.g. port 12011 is already bound; the socket is closed
                // and the error is logged unless the close was requested.
                if (sock != null)
                    sock.Close();
                if (!isManualClose)
                    Log.UserErr("BackgroundRunnableListener runnable listener :" + ex.Message);
            }
            Log.UserWarning("BackgroundRunnableListener runnable listener exit.");
        }


        /// <summary>
        /// Marks the close as requested before closing, so StartListener ends quietly. sock is set
        /// to null even when no socket exists.
        /// </summary>
        public static void closeDatagramSocket()
        {
            try
            {
                Log.SystemInfo("Close backgrund broadcast listener.");
                if (sock != null)
                {
                    isManualClose = true;
                    sock.Close();
                }
                sock = null;
            }
            catch (Exception wee)
            {
                Log.SystemErr("Close failed : " + wee.Message);
            }
        }

        /// <summary>
        /// castScreen picks the connection type for both the new connection logic object and
        /// StartConnect: true means Wifi, false means Usb. The ports are passed on unchanged.
        /// Nothing happens when formControl is null.
        /// </summary>
        private void ConnectionWifi(string ipAddress, int maControlPort,
            int apkControlPort, int screenPort, int dataPort, int audioPort, bool castScreen)
        {
            if (formControl != null)
            {
                formControl.NewConnectionLogicObj(castScreen ? ConnectionType.Wifi : ConnectionType.Usb);
                if (castScreen)
                {
                    /**
                     * Ready to start connection of TCP Socket asynchronously.
                     */
                    formControl.getConnectionLogic().StartConnect((int)ConnectionType.Wifi, ipAddress, maControlPort, apkControlPort,
                            screenPort, dataPort, audioPort);
                }
                else
                {
                    /**
                     * Ready to start connection of TCP Socket asynchronously.
                     */
                    formControl.getConnectionLogic().StartConnect((int)ConnectionType.Usb, ipAddress, maControlPort, apkControlPort,
                            screenPort, dataPort, audioPort);
                }

            }
        }
    }
}
