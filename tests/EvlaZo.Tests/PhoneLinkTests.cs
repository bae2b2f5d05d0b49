using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using EvlaZo.Common;
using EvlaZo.ConnectionLogic;
using EvlaZo.DeviceManagerInterface;
using EvlaZo.DeviceManagerLogic;
using Xunit;

namespace EvlaZo.Tests
{
    /// <summary>
    /// The phone link on the native stand-ins (stubs/native), with the phone of EVLAZO_PHONE and no
    /// Form_Control (LoadFirstFramework has let it fail once, so DeviceManagerMessage compiles and
    /// fails only at its form call).
    /// </summary>
    public class PhoneLinkTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly TempDir dir = new TempDir();
        private readonly string phone = Environment.GetEnvironmentVariable("EVLAZO_PHONE");

        public PhoneLinkTests()
        {
            Environment.SetEnvironmentVariable("EVLAZO_PHONE", "R58M12345,Pixel 7,1080x2400");
            // Where Form_Control's ctor sends the program's and the libraries' logs.
            Log.SetPath(dir.Path);
            new ConnectAPI().ctr_set_log_path(dir.Path);
            new ConnectAPI().scr_set_log_path(dir.Path);
            DeviceManagerAPI.DeviceManagerSetLogFilePath(dir.File("DeviceManager.log"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("EVLAZO_PHONE", phone);
            dir.Dispose();
        }

        private string LogOf(string name)
        {
            return File.Exists(dir.File(name)) ? File.ReadAllText(dir.File(name)) : "";
        }

        /// <summary>A USB session whose control device is open on the stand-in, as Connection's Connect opens it.</summary>
        private static Connection Session(string iniPath, out ConnectAPI.ControlCallback callback)
        {
            Connection c = new Connection(null, IntPtr.Zero, iniPath, ConnectionType.Usb);
            callback = (ConnectAPI.ControlCallback)typeof(Connection).GetField("ControlCallback", Private).GetValue(c);
            Assert.Equal(0, c.ConnectApiPtr.CreateDevice("127.0.0.1", 10001, 10003, 10005, IntPtr.Zero, callback));
            return c;
        }

        [Fact]
        public void KeysTouchAndPauseReachThePhoneOnlyWhileTheDeviceIsOpen()
        {
            Connection c = new Connection(null, IntPtr.Zero, null, ConnectionType.Usb);
            c.SendKeyEvents(65360, 2);          // no device yet: nothing goes out
            ConnectAPI.ControlCallback callback;
            c = Session(null, out callback);
            object screenCallback = typeof(Connection).GetField("ScreenCallback", Private).GetValue(c);
            c.ConnectApiPtr.scr_start_screen_client("127.0.0.1", 10002, IntPtr.Zero, (ConnectAPI.ScreenCallback)screenCallback, 0);
            Assert.Equal(new[] { 1080, 2400 }, new[] { c.getImageWidth, c.getImageHeight });
            c.SendKeyEvents(65307, 2);
            c.SendMouseEvents(100, 200, 2);
            c.SetPause(1);
            c.StopConnect();
            c.SendKeyEvents(65360, 1);          // destroyed: the handle is not used again

            string log = LogOf("native_client.log");
            Assert.Contains("key_event socket=0 key=65307 state=2", log);
            Assert.Contains("mouse_events socket=0 x=100 y=200 state=2", log);
            Assert.Contains("set_pause state=1", log);
            Assert.Contains("device_destroy", log);
            Assert.DoesNotContain("key=65360", log);
            Assert.Contains("suspend_screen_client state=1", LogOf("screen_client.log"));
        }

        [Fact]
        public void PhoneRepliesFillDeviceInfoAndFormMessagesGoToTheForm()
        {
            File.WriteAllText(dir.File("settings.ini"), "[MOBILE_SETTINGS]\nPictureQuality=2\n");
            ConnectAPI.ControlCallback callback;
            Connection c = Session(dir.File("settings.ini"), out callback);

            c.GetDeviceInfo();
            Assert.Equal("R58M12345", c.deviceInfo.Serial);
            Assert.Equal("Pixel 7", c.deviceInfo.DevNmae);
            Assert.Equal(1080, c.deviceInfo.DevWidth);
            Assert.Equal(2400, c.deviceInfo.DevHeight);
            Assert.True(c.deviceInfo.SupportMultiTouch);
            Assert.Equal(2, c.deviceInfo.PictureQuality);

            // Rotation: width and height follow the orientation, whatever the previous angle; then the
            // form's key engine takes the new size (logged below as the form's failure under Mono).
            callback(IntPtr.Zero, 6, 90, 0);
            Assert.Equal(new[] { 2400, 1080, 90 }, new[] { c.deviceInfo.DevWidth, c.deviceInfo.DevHeight, c.deviceInfo.Angle });
            callback(IntPtr.Zero, 6, 270, 0);
            Assert.Equal(new[] { 2400, 1080, 270 }, new[] { c.deviceInfo.DevWidth, c.deviceInfo.DevHeight, c.deviceInfo.Angle });
            callback(IntPtr.Zero, 6, 0, 0);
            Assert.Equal(new[] { 1080, 2400, 0 }, new[] { c.deviceInfo.DevWidth, c.deviceInfo.DevHeight, c.deviceInfo.Angle });

            // The IMEI is kept by the session, then handed on to the form.
            c.ConnectApiPtr.ctr_get_imei();
            Assert.Equal("R58M12345", c.deviceInfo.Imei);
            // So is the app in front, whose key map the form then loads.
            Environment.SetEnvironmentVariable("EVLAZO_PHONE", "R58M12345,Pixel 7,1080x2400,com.example.game");
            c.ConnectApiPtr.ctr_get_top_apk();
            Assert.Equal("com.example.game", c.getApkName());
            // Screen lock (9) and IME (11) go on to the form's handlers, which Mono cannot load (and,
            // once each type has failed, the form is null): the exception is logged and nothing is
            // thrown back to the native caller.
            callback(IntPtr.Zero, 9, 0, 0);
            callback(IntPtr.Zero, 11, 1, 0);
            c.StopConnect();

            string[] lines = File.ReadAllLines(dir.File("client.log"));
            foreach (string message in new[] { "4", "6", "9", "11" })
                Assert.Contains(lines, l => l.Contains("Control message " + message + " exception: "));
            Assert.DoesNotContain(lines, l => l.Contains("Control message 2 exception"));
        }

        /// <summary>
        /// Runs a session step up to its first call on the form, which is null here. Mono fails the
        /// step's compilation once for each WPF-bound type it names, so the step is run until it gets there.
        /// </summary>
        private static void UpToTheForm(Action step)
        {
            for (int i = 0; ; i++)
            {
                try { step(); return; }
                catch (Exception e) when ((e.InnerException ?? e) is TypeLoadException && i < 20) { }
                catch (Exception e) when ((e.InnerException ?? e) is NullReferenceException) { return; }
            }
        }

        [Fact]
        public void ModeSwitchRestartsScreenAndAudioOnTheSessionsPorts()
        {
            // A projection session as Connect leaves it (Connect itself does not load under Mono).
            ConnectAPI.ControlCallback callback;
            Connection c = Session(null, out callback);
            foreach (var field in new object[][] { new object[] { "ip", "127.0.0.1" }, new object[] { "NativeScreenPort", 10002 }, new object[] { "AudioPort", 10006 } })
                typeof(Connection).GetField((string)field[0], Private).SetValue(c, field[1]);
            c.ConnectApiPtr.scr_start_screen_client("127.0.0.1", 10004, IntPtr.Zero, null, 1);
            c.ConnectApiPtr.scr_start_audio_client("127.0.0.1", 10006);

            UpToTheForm(() => c.ConnectionSwitching(true, 0));
            c.StopConnect();

            string log = LogOf("screen_client.log");
            string switched = log.Substring(log.LastIndexOf("start_screen_client"));
            Assert.StartsWith("start_screen_client ip=127.0.0.1 port=10002 mode=0", switched);
            Assert.Contains("start_audio_client ip=127.0.0.1 port=10006", switched);
            Assert.Contains("project_disconnect", LogOf("native_client.log"));
        }

        /// <summary>A DeviceManager as its ctor leaves it, without the ctor's form and without Start.</summary>
        private static DeviceManager Manager()
        {
            DeviceManager dm = (DeviceManager)FormatterServices.GetUninitializedObject(typeof(DeviceManager));
            typeof(DeviceManager).GetField("DeviceHashTable", Private).SetValue(dm, new Hashtable());
            dm.DeviceManagerAPIObj = new DeviceManagerAPI();
            return dm;
        }

        /// <summary>The native callback; its return value goes back to the device manager.</summary>
        private static int Message(DeviceManager dm, uint message, uint wParam, uint lParam)
        {
            try
            {
                return (int)typeof(DeviceManager).GetMethod("DeviceManagerMessage", Private).Invoke(dm, new object[] { IntPtr.Zero, message, wParam, lParam });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static Hashtable Table(DeviceManager dm)
        {
            return (Hashtable)typeof(DeviceManager).GetField("DeviceHashTable", Private).GetValue(dm);
        }

        [Fact]
        public void PhoneArrivalIsReadAndHandedToTheFormOnePhoneAtATime()
        {
            DeviceManager dm = Manager();
            // "Completed" with a return code in the high half is a failed init: nothing is taken.
            Assert.Equal(0, Message(dm, 1293, 0x00040002, 1));
            Assert.Empty(Table(dm));

            // The ready phone: its data is read, the vendor activated, then NewConnectObj is called
            // on the form (null here).
            Assert.Throws<NullReferenceException>(() => Message(dm, 1293, 2, 1));
            Assert.Equal(new object[] { "R58M12345" }, new ArrayList(Table(dm).Keys).ToArray());
            DeviceManager.DeviceInfo info = dm.deviceInfo;
            Assert.Equal(new[] { "R58M12345", "Pixel 7", "Pixel 7", "18D1", "4EE7", "30" },
                new[] { info.Serial, info.Model, info.DevNmae, info.Vid, info.Pid, info.SDKVersion });
            Assert.Equal(0x18D1, info.DevVid);
            Assert.Contains("DeviceManagerStartActive vid=18D1", LogOf("DeviceManager.log"));

            // A second phone is turned away before it reaches the form.
            Environment.SetEnvironmentVariable("EVLAZO_PHONE", "ZX1G22,Moto G,720x1600");
            Assert.Equal(0, Message(dm, 1293, 2, 1));
            Assert.Equal(new object[] { "R58M12345" }, new ArrayList(Table(dm).Keys).ToArray());
            Assert.Equal("R58M12345", dm.deviceInfo.Serial);
        }

        [Fact]
        public void DeviceErrorsAnswerTheManagerAndResetTheState()
        {
            DeviceManager dm = Manager();
            Table(dm).Add("R58M12345", 1);

            Assert.Equal(6, Message(dm, 1408, 263, 0));                 // device removed
            Assert.Equal(6, Message(dm, 1408, 263 | 0x00050000, 0));    // the code is the low half

            dm.IsOkFunc(true);
            Assert.Equal(7, Message(dm, 1408, 273, 0));                 // package not found
            Assert.Equal(-1, typeof(DeviceManager).GetField("IsOk", Private).GetValue(dm));
            Assert.Single(Table(dm));

            Assert.Equal(7, Message(dm, 1408, 265, 0));                 // device query failed
            Assert.Empty(Table(dm));
        }
    }
}
