/*
 * Runs the client's HTTP requests against a separate server process, started for each test on a
 * free loopback port with its own data folder. Each test points the one static address it uses at
 * that server and restores it in finally, since the statics are shared by all tests in the
 * process. Reports go out through StatisticsOperation's send queue, so tests poll the server's
 * statistics.log until a complete line arrives. The scheme test fills the server's data folder and
 * checks the versions in the reply, and the QR test waits for images written in the background.
 * The nested server class starts the process, waits until its port accepts connections, and kills
 * it on Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Control;
using EvlaZo.GameHotKey.Model;
using EvlaZo.Http.Client;
using EvlaZo.InitEnviroment;
using EvlaZo.Main.Help;
using EvlaZo.QRCoderControler;
using EvlaZo.Statistics;
using EvlaZo.Statistics.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EvlaZo.Tests
{
    /// <summary>
    /// The client's requests against the server stand-in (stubs/server), started per test on a free
    /// loopback port with its own data folder. The program builds each address once from SERVER_URL;
    /// a test points the address it uses at its server and puts it back after.
    /// </summary>
    public class ServerTests
    {
        [Fact]
        public void StartReportQueuedAtStartupIsRecordedByTheServer()
        {
            using (var server = new StandInServer())
            using (var home = new TempDir())
            {
                // Both statics are saved before they change, so the finally block can put them
                // back for later tests.
                string url = StatisticsConstant.STATISTICS_URL_TG_STARTED, temp = Constants.TG_TEMP_PATH;
                StatisticsConstant.STATISTICS_URL_TG_STARTED = server.Rebase(url);
                // For the length of the report, the temp path points at an empty folder that is
                // deleted afterwards.
                Constants.TG_TEMP_PATH = home.Path;
                try
                {
                    StatisticsOperation.getInstance().statisticsForTG();
                    // The queue timer sends every 10 s.
                    string log = server.Data.File("statistics.log");
                    // Polls for up to 250 × 100 ms = 25 s, which is longer than the 10 s send
                    // interval. It stops only once the log ends with a newline, so a half-written
                    // line is never parsed.
                    for (int i = 0; i < 250 && !(File.Exists(log) && File.ReadAllText(log).EndsWith("\n")); i++) Thread.Sleep(100);
                    // Single() fails the test if more than one report reached the server.
                    JObject line = JObject.Parse(File.ReadAllLines(log).Single());
                    Assert.Equal("api.ReportStartSuccess", (string)line["api"]);
                    // The request body is stored in the log line as a JSON string, so it needs a
                    // second parse.
                    JObject bean = JObject.Parse((string)line["body"]);
                    Assert.Equal(AppCenterConstant.getDeviceId(), (string)bean["deviceId"]);
                    Assert.Equal(AppCenterConstant.getTGBigVersion(), (string)bean["version"]);
                    Assert.Equal(1, (int)bean["productId"]);
                }
                finally
                {
                    StatisticsConstant.STATISTICS_URL_TG_STARTED = url;
                    Constants.TG_TEMP_PATH = temp;
                }
            }
        }

        [Fact]
        public void SchemeRequestCarriesTheHeldVersionsAndTheReplySaysWhatIsNew()
        {
            using (var server = new StandInServer())
            using (var local = new TempDir())
            {
                // The server holds two schemes for com.x.game (id 7 at version 2 and id 8 at
                // version 1) and a smart-key script at version 2.
                Directory.CreateDirectory(server.Data.File("schemes/com.x.game"));
                File.WriteAllText(server.Data.File("schemes/com.x.game/7.properties"), "ID=7\nappKeyScriptVersion=2\n");
                File.WriteAllText(server.Data.File("schemes/com.x.game/8.properties"), "ID=8\nappKeyScriptVersion=1\n");
                Directory.CreateDirectory(server.Data.File("smartkeys/com.x.game"));
                File.WriteAllText(server.Data.File("smartkeys/com.x.game/skeys"), "appKeyScriptVersion=2\n");
                // All four statics are saved first. The two addresses are rebased, and both system
                // folders point into the local temp folder, so downloads land only there.
                string url = StatisticsConstant.STATISTICS_URL_REQUEST_HOTKEY, official = GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER;
                string smartUrl = AppCenterConstant.smartDnUrl, smart = GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER;
                StatisticsConstant.STATISTICS_URL_REQUEST_HOTKEY = server.Rebase(url);
                AppCenterConstant.smartDnUrl = server.Rebase(smartUrl);
                GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER = local.Path;
                GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER = local.File("smartkey") + Path.DirectorySeparatorChar;
                try
                {
                    var controlMode = new GameControlMode(null);
                    string held = local.File("com.x.game.properties");
                    // The held key map has id 7 at version 1, which is older than the server's
                    // version 2 for that id.
                    File.WriteAllText(held, "ID=7\nappKeyScriptVersion=1\n");
                    // startControlMode's request: the message reloadRequestHotkeyMsg (it reads the form) makes
                    // from the held key map, then the smart-key download, which asks with its own version (none
                    // held yet) and saves the script it gets; the key map's message keeps the key map's version.
                    controlMode.setPackName("com.x.game");
                    // The private message is set directly with version 1, in place of
                    // reloadRequestHotkeyMsg, which reads the form.
                    typeof(GameControlMode).GetField("currentRequestHotkeyMsg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controlMode, new RequestHotkeyMsg("com.x.game", 1));
                    new GameHotKey.Smartkeys.SmartKeyAndMaterialDownload(controlMode).doStart();
                    string skeys = local.File("smartkey/com.x.game/skeys");
                    // Waits up to 100 × 100 ms = 10 s for the download to write the server's
                    // version-2 script.
                    for (int i = 0; i < 100 && !(File.Exists(skeys) && File.ReadAllText(skeys).Contains("appKeyScriptVersion=2")); i++) Thread.Sleep(100);
                    Assert.Contains("appKeyScriptVersion=2", File.ReadAllText(skeys));
                    // Asking with the smart-key version must leave the key map's version 1 in the
                    // message unchanged.
                    Assert.Equal(1, controlMode.getCurrentRequestHotkeyMsg().appKeyScriptVersion);
                    JObject reply = StatisticsOperation.requestNewVersionHotkey(controlMode.getCurrentRequestHotkeyMsg(), controlMode);
                    Assert.Equal(0, (int)reply["status"]);
                    // Id 7 is held at version 1 while the server has version 2, and its entry
                    // carries 1001. Id 8 is not held, and its entry carries 0.
                    Assert.Equal(1001, IsNewOrUpdate(reply, "7"));
                    Assert.Equal(0, IsNewOrUpdate(reply, "8"));
                }
                finally
                {
                    StatisticsConstant.STATISTICS_URL_REQUEST_HOTKEY = url;
                    AppCenterConstant.smartDnUrl = smartUrl;
                    GameHotkeyConstant.GAME_SYSTEM_HOTKEY_SAVED_FOLDER = official;
                    GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER = smart;
                }
            }
        }

        private static int IsNewOrUpdate(JObject reply, string id)
        {
            // Finds the scriptText entry with the given id; First throws, failing the test, if the
            // reply has no such entry.
            return (int)reply["result"]["scriptText"].First(s => (string)s["id"] == id)["isNewOrUpdate"];
        }

        [Fact]
        public void QrImagesAreRemadeForThePcAddresses()
        {
            using (var dir = new TempDir())
            {
                // The image folder is static, so it is restored in finally.
                string path = QRCoderEncoder.QRCODER_IMG_PATH;
                QRCoderEncoder.QRCODER_IMG_PATH = dir.Path;
                try
                {
                    // A file that already exists with old content must not survive the remake
                    // unless it matches an expected image.
                    File.WriteAllText(dir.File("qrcode_5.png"), "old");
                    // GetAllIpAddress joins the addresses with '|'. Empty entries are dropped when
                    // the expected images are counted.
                    string ips = Initialization.GetAllIpAddress();
                    // The guide pack's QR member (its caller, UnzipHelpPackage, asks Form_Control) remakes them in the background.
                    typeof(UpdateConnGuidePack).GetMethod("UpdateQRCorder", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    // One expected file per address, numbered from zero. For "ip1|ip2" the
                    // expected files are qrcode_0.png and qrcode_1.png.
                    var expected = ips.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select((ip, i) => dir.File("qrcode_" + i + ".png")).ToArray();
                    string[] images = null;
                    // For up to 10 s, re-lists the folder in ordinal order on each pass and stops
                    // once it equals the expected list exactly.
                    for (int n = 0; n < 100 && !(images = Directory.GetFiles(dir.Path).OrderBy(f => f, StringComparer.Ordinal).ToArray()).SequenceEqual(expected); n++)
                        Thread.Sleep(100);
                    // One PNG per address ("ip1|ip2"); the image of an address no longer there is gone.
                    Assert.Equal(expected, images);
                    // Each image must start with the first four bytes of the PNG signature.
                    Assert.All(images, f => Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(f).Take(4)));
                }
                finally
                {
                    QRCoderEncoder.QRCODER_IMG_PATH = path;
                }
            }
        }

        /// <summary>
        /// The first report for a package reaches the server with its name, and a second report
        /// within four hours must not even be queued.
        /// </summary>
        [Fact]
        public void AppInUseIsReportedWithItsNameOnceInFourHours()
        {
            using (var server = new StandInServer())
            {
                string url = StatisticsConstant.STATISTICS_URL_APP_USED;
                // Restored in finally, like every address a test rebases.
                StatisticsConstant.STATISTICS_URL_APP_USED = server.Rebase(url);
                try
                {
                    // startControlMode's report: the app in front, named from the phone's app list.
                    string pack = "com.evlazo.t" + Guid.NewGuid().ToString("N").Substring(0, 8);
                    // The package name is random, so no earlier run's four-hour window can
                    // suppress this first report.
                    StatisticsOperation.getInstance().addApkUsed(new CurrentAppObject("Example Game", pack));
                    string log = server.Data.File("statistics.log");
                    // Same 25 s poll as the startup report, which covers at least two send cycles.
                    for (int i = 0; i < 250 && !(File.Exists(log) && File.ReadAllText(log).EndsWith("\n")); i++) Thread.Sleep(100);
                    JObject line = JObject.Parse(File.ReadAllLines(log).Single());
                    Assert.Equal("api.ReportApkStart", (string)line["api"]);
                    JObject bean = JObject.Parse((string)line["body"]);
                    Assert.Equal(new[] { pack, "Example Game" }, new[] { (string)bean["apkPack"], (string)bean["apkName"] });

                    // Again within four hours: nothing is queued (the queue is sent every 10 s).
                    StatisticsOperation.getInstance().addApkUsed(new CurrentAppObject("Example Game", pack));
                    // The scan takes the queue's own lock, because the timer that sends the queue
                    // may be using it at the same moment.
                    lock (StatisticsConstant.SEND_QUEUE)
                        Assert.DoesNotContain(StatisticsConstant.SEND_QUEUE, b => b is TGApkUsedBean);
                }
                finally
                {
                    StatisticsConstant.STATISTICS_URL_APP_USED = url;
                }
            }
        }

        /// <summary>mono Server.exe DATA URL, on a free 127.0.0.1 port; killed on Dispose.</summary>
        private sealed class StandInServer : IDisposable
        {
            /// <summary>
            /// The server's data folder: tests put scheme files in it and read statistics.log from
            /// it.
            /// </summary>
            public readonly TempDir Data = new TempDir();
            public readonly string Url;
            private readonly Process process;

            public StandInServer()
            {
                // Binding to port 0 lets the OS choose a free loopback port; the port is released
                // again so the server can bind it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port;
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe");
                // Runs Server.exe from the test output folder under mono, passing the data folder
                // and the base URL with a trailing slash.
                process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + Data.Path + "\" " + Url + "/")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                });
                // Standard output is redirected and read asynchronously by an empty handler, so
                // the server's output is drained and a full pipe cannot stall it.
                process.OutputDataReceived += (s, e) => { };
                process.BeginOutputReadLine();
                // Retries a TCP connect every 100 ms. After 100 failed tries (about 10 s), the
                // process is killed and the last SocketException is rethrown.
                for (int i = 0; ; i++)
                {
                    try { using (new TcpClient("127.0.0.1", port)) return; }
                    catch (SocketException) when (i < 100) { Thread.Sleep(100); }
                    catch (SocketException) { Dispose(); throw; }
                }
            }

            /// <summary>The program's address with its SERVER_URL base replaced by this server's.</summary>
            public string Rebase(string programUrl)
            {
                Assert.StartsWith(AppCenterConstant.tgServerUrl + "/", programUrl);
                return Url + programUrl.Substring(AppCenterConstant.tgServerUrl.Length);
            }

            public void Dispose()
            {
                // Kill throws InvalidOperationException if the process has already exited. That
                // exception is ignored, so the process is still disposed and the data folder still
                // deleted.
                try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
                process.Dispose();
                Data.Dispose();
            }
        }
    }
}
