/*
 * Exercises the two things the settings window depends on. The first is the proxy: it is read from
 * and written to Internet Settings by running cmd.exe, then handed to HttpClient, which is checked
 * against a one-shot local listener. The second is the stream settings ini: values written with
 * IniConfig.WriteIni are read back through a Connection's GetDeviceInfo. The proxy test replaces
 * cmd.exe on PATH with a shell script that logs each command and prints reg.exe-style output.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using EvlaZo.Common;
using EvlaZo.ConnectionLogic;
using EvlaZo.Http.Client;
using EvlaZo.Main.IniConfig;
using EvlaZo.Util;
using Xunit;

namespace EvlaZo.Tests
{
    /// <summary>
    /// What the settings window rests on: the proxy of its proxy tab (Internet Settings through
    /// cmd.exe/reg.exe, then HttpClient) and the stream settings ini the window writes and the next
    /// connection reads.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public async Task ProxyTurnedOnInTheTabCarriesTheHttpCalls()
        {
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            try
            {
                // The accept starts before the post is sent, so the request has a listener
                // waiting.
                Task<string> request = Task.Run(() => AnswerOnce(proxy, "42"));
                int port = ((IPEndPoint)proxy.LocalEndpoint).Port;
                ProxySettings settings = IEProxyConfigue.toProxySettings(true, "127.0.0.1", port.ToString());

                Assert.Equal("42", HttpClient.postHttpStr("http://server.invalid/report.php", "a=1", settings.proxyIP, settings.proxyPort));
                string received = await request;
                Assert.StartsWith("POST http://server.invalid/report.php ", received);
                Assert.EndsWith("a=1", received);
            }
            finally
            {
                // Stopping in finally frees the port even when an assertion fails.
                proxy.Stop();
            }
        }

        [Fact]
        public async Task ProxyIsReadFromAndWrittenToInternetSettingsOnlyWhenValid()
        {
            // Without cmd.exe (or when it fails) the proxy counts as off and no address is read.
            Assert.False(IEProxyConfigue.isOpenProxy());
            Assert.Null(IEProxyConfigue.getProxyHostAndPort());

            // A cmd.exe that answers like reg.exe and logs the commands it is given.
            using (var dir = new TempDir())
            {
                string log = dir.File("commands.txt");
                // The script reads one command line, appends it to the log, echoes it after a
                // prompt, then prints ProxyEnable and ProxyServer rows the way reg query does.
                File.WriteAllText(dir.File("cmd.exe"), "#!/bin/sh\nread -r c\nprintf '%s\\n' \"$c\" >> '" + log + "'\nprintf 'C:\\\\>%s\\n' \"$c\"\n"
                    + "echo \"    ProxyEnable    REG_DWORD    0x1\"\necho \"    ProxyServer    REG_SZ    Proxy.LAN:8080\"\n");
                System.Diagnostics.Process.Start("chmod", "+x " + dir.File("cmd.exe")).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", dir.Path + Path.PathSeparator + path);
                try
                {
                    Assert.True(IEProxyConfigue.isOpenProxy());
                    // The host comes back lower-cased, Proxy.LAN becoming proxy.lan.
                    Assert.Equal("proxy.lan:8080", IEProxyConfigue.getProxyHostAndPort());
                    Assert.False(IEProxyConfigue.setProxy("1.2.3.4\"&calc", "80"));
                    Assert.True(IEProxyConfigue.setProxy("1.2.3.4", "8080"));
                    string[] commands = File.ReadAllLines(log);
                    // The open check, the address read and the valid write each needed at least
                    // one command, and the write is the third. So there was exactly one each, and
                    // the refused address with a quote and & ran nothing.
                    Assert.Equal(3, commands.Length);
                    Assert.Contains("/v ProxyServer /d \"1.2.3.4:8080\" /f", commands[2]);

                    // Much error output beside the answer does not hold the read up.
                    File.WriteAllText(dir.File("cmd.exe"), "#!/bin/sh\nread -r c\nyes 'ERROR: Access is denied.' | head -c 100000 >&2\n"
                        + "echo \"    ProxyEnable    REG_DWORD    0x1\"\n");
                    Task<bool> open = Task.Run(() => IEProxyConfigue.isOpenProxy());
                    // If the read hangs, the 15-second delay wins and Assert.Same fails instead of
                    // the test blocking forever.
                    Assert.Same(open, await Task.WhenAny(open, Task.Delay(15000)));
                    Assert.True(await open);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
            }
        }

        [Fact]
        public void StreamSettingsSavedByTheWindowAreWhatTheNextConnectionUses()
        {
            using (var dir = new TempDir())
            {
                string ini = dir.File("config.ini");
                Connection.DeviceInfo d = Read(ini);
                // A missing ini yields these defaults.
                Assert.Equal(new[] { 720, 0, 6, 45, 1, 9 }, new[] { d.Resolution, d.PictureQuality, d.ScreenCcaptureMode, d.DynamicPictureQuality, d.DecodingMode, d.RenderMode });

                // The window's radio handlers, each on its own change (resolution changed twice).
                IniConfig.WriteIni("MOBILE_SETTINGS", "Resolution", 1080, ini);
                IniConfig.WriteIni("MOBILE_SETTINGS", "PictureQuality", 254, ini);
                IniConfig.WriteIni("CLIENT_SETTINGS", "RenderMode", 8, ini);
                IniConfig.WriteIni("MOBILE_SETTINGS", "ScreenCcaptureMode", 5, ini);
                IniConfig.WriteIni("MOBILE_SETTINGS", "DynamicPictureQuality", 60, ini);
                IniConfig.WriteIni("CLIENT_SETTINGS", "DecodingMode", 0, ini);
                // Resolution is written twice, and the later value, 480, is the one read back.
                IniConfig.WriteIni("MOBILE_SETTINGS", "Resolution", 480, ini);
                d = Read(ini);
                Assert.Equal(new[] { 480, 254, 5, 60, 0, 8 }, new[] { d.Resolution, d.PictureQuality, d.ScreenCcaptureMode, d.DynamicPictureQuality, d.DecodingMode, d.RenderMode });
            }
        }

        /// <summary>The settings a connection reads before it connects (its Form_Control is not used there).</summary>
        private static Connection.DeviceInfo Read(string ini)
        {
            // GetDeviceInfo fills deviceInfo from the ini given here, without the form or window
            // handle.
            var connection = new Connection(null, IntPtr.Zero, ini, ConnectionType.Usb);
            connection.GetDeviceInfo();
            return connection.deviceInfo;
        }

        /// <summary>Answers one HTTP request with body; returns its first line and its body.</summary>
        private static string AnswerOnce(TcpListener listener, string body)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                // The five-second timeout makes a stalled client end the read with an error
                // instead of hanging the test.
                client.ReceiveTimeout = 5000;
                var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                string first = reader.ReadLine();
                int length = 0;
                // Headers are read up to the blank line. "Content-Length:" is 15 characters, hence
                // Substring(15). A client that sends Expect: 100-continue gets the 25-byte interim
                // reply before it sends the body.
                for (string line; (line = reader.ReadLine()) != "";)
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
                    else if (line.EndsWith("100-continue")) client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                // Exactly Content-Length characters are read, which equals the bytes under ASCII.
                var received = new char[length];
                reader.ReadBlock(received, 0, length);
                // Connection: close tells the client not to reuse the socket for another request.
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                client.GetStream().Write(answer, 0, answer.Length);
                // Returns the request line and the body, so the caller can check how the request
                // starts and ends.
                return first + "\n" + new string(received);
            }
        }
    }
}
