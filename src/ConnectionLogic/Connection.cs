using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json.Linq;

using EvlaZo.Common;
using EvlaZo.DeviceManagerLogic;
using EvlaZo.Main.IniConfig;
using EvlaZo.Main.ScreenShot;
using EvlaZo.Setting;
using EvlaZo.Statistics;

namespace EvlaZo.ConnectionLogic
{
    /// <summary>
    /// One session with the phone over ConnectAPI: the control device, the screen client that draws
    /// into the display panel, and audio. The native callbacks are handed to the form, the settings
    /// window, the screenshot and VIP handlers. Callbacks arrive on native threads.
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// The phone and the stream settings of this session.
        /// </summary>
        public struct DeviceInfo
        {
            public string Serial;
            public int DevWidth;            // phone pixels in the current orientation
            public int DevHeight;
            public int PicWidth;            // decoded picture size
            public int PicHeight;
            public string DevNmae;
            public string Model;
            public string Brand;
            public string Manufacturer;
            public string SDKVersion;
            public string Vid;
            public string Pid;
            public string Imei;
            public int Angle;               // 0, 90, 180, 270
            public int CurrentScreenMode;   // 0 native, 1 projection AVC, 3 projection JPEG
            public int CurrentConnectMode;  // 1 USB, 0 WiFi, 2 cast
            public int EncodMode;           // phone encoder, 7 = SFC
            public int DynamicPictureQuality;
            public int ScreenCcaptureMode;
            public int DecodingMode;
            public int RenderMode;
            public int PictureQuality;
            public int Resolution;
            public bool SupportMultiTouch;
        }

        // Control callback messages (wparam / lparam)
        private const uint MSG_DISCONNECTED = 1;
        private const uint MSG_DEV_INFO = 2;          // lparam: JSON text
        private const uint MSG_ALIAS = 3;             // lparam: text
        private const uint MSG_IMEI = 4;              // lparam: text
        private const uint MSG_RESOLUTION_LIST = 5;   // wparam: count, lparam: int array
        private const uint MSG_ROTATION = 6;          // wparam: angle
        private const uint MSG_TOP_APK = 7;           // lparam: package name
        private const uint MSG_SNAPSHOT = 8;          // wparam: id, lparam: byte count, < 0 failed
        private const uint MSG_SCREEN_LOCKED = 9;
        private const uint MSG_SCREEN_UNLOCKED = 10;
        private const uint MSG_IME = 11;              // wparam: 1 show the input box, 0 hide it
        private const uint MSG_VIP_REPLY = 12;        // lparam: reply text, 0 = no valid reply

        // Screen callback messages
        private const uint SCR_MSG_PICTURE_SIZE = 1;  // wparam: width, lparam: height

        // Form_Control.UpdateUI messages sent from here
        public const int UI_CONNECTED = 3;
        public const int UI_DISCONNECTED = 6;
        public const int UI_PICTURE_CHANGED = 7;

        private const int CONNECT_MODE_WIFI = 0;
        private const int CONNECT_MODE_USB = 1;
        private const int CONNECT_MODE_CAST = 2;

        public DeviceInfo deviceInfo;
        public ConnectAPI ConnectApiPtr = null;

        private Form_Control FormControlPtr = null;
        private IntPtr DisplayhWnd = IntPtr.Zero;
        private string IniPath = null;
        private string ip = null;
        private int NativeScreenPort = 0;
        private int ProjectionScreenPort = 0;
        private int AudioPort = 0;
        private bool isConnected = false;
        private string apkName = null;

        // Held in fields so that they live as long as the native side may call them.
        private ConnectAPI.ControlCallback ControlCallback = null;
        private ConnectAPI.ScreenCallback ScreenCallback = null;

        /// <summary>
        /// DisplayhWnd is the panel the screen client draws into; IniPath holds the saved stream
        /// settings. type Wifi is a cast (connect mode 2), Usb a control session (mode 0 over
        /// WiFi, 1 once SetUsbDevice is called).
        /// </summary>
        public Connection(Form_Control FormControlPtr, IntPtr DisplayhWnd, string IniPath, ConnectionType type)
        {
            this.FormControlPtr = FormControlPtr;
            this.DisplayhWnd = DisplayhWnd;
            this.IniPath = IniPath;
            deviceInfo.CurrentConnectMode = type == ConnectionType.Wifi ? CONNECT_MODE_CAST : CONNECT_MODE_WIFI;
            ControlCallback = new ConnectAPI.ControlCallback(ControlMessage);
            ScreenCallback = new ConnectAPI.ScreenCallback(ScreenMessage);
            ConnectApiPtr = new ConnectAPI();
        }

        /// <summary>
        /// A USB session: the phone data DeviceManager read, and the screen port for projection
        /// (StartConnect gets the native one).
        /// </summary>
        public void SetUsbDevice(DeviceManager.DeviceInfo usbInfo, int projectionScreenPort)
        {
            deviceInfo.CurrentConnectMode = CONNECT_MODE_USB;
            deviceInfo.Serial = usbInfo.Serial;
            deviceInfo.DevNmae = usbInfo.DevNmae;
            deviceInfo.Model = usbInfo.Model;
            deviceInfo.Brand = usbInfo.Brand;
            deviceInfo.Manufacturer = usbInfo.Manufacturer;
            deviceInfo.SDKVersion = usbInfo.SDKVersion;
            deviceInfo.Vid = usbInfo.Vid;
            deviceInfo.Pid = usbInfo.Pid;
            ProjectionScreenPort = projectionScreenPort;
        }

        public ConnectAPI getConnectPtr()
        {
            return ConnectApiPtr;
        }

        public bool IsConnected()
        {
            return isConnected;
        }

        public int getImageWidth
        {
            get { return deviceInfo.PicWidth; }
        }

        public int getImageHeight
        {
            get { return deviceInfo.PicHeight; }
        }

        /// <summary>
        /// Package in the phone's foreground, as last reported by the phone.
        /// </summary>
        public string getApkName()
        {
            return apkName;
        }

        /// <summary>
        /// Opens the session on a new thread: control device, screen client, audio. The ports are
        /// the phone's (WiFi) or the local forwards (USB).
        /// </summary>
        public void StartConnect(int type, string ip, int maControlPort, int apkControlPort, int screenPort, int dataPort, int audioPort)
        {
            Thread thread = new Thread(() => Connect(type, ip, maControlPort, apkControlPort, screenPort, dataPort, audioPort));
            thread.Name = "StartConnect";
            thread.IsBackground = true;
            thread.Start();
        }

        private void Connect(int type, string ip, int maControlPort, int apkControlPort, int screenPort, int dataPort, int audioPort)
        {
            Log.UserInfo("Start connect, type: " + type + " ip: " + ip + " ports: " + maControlPort + " " + apkControlPort + " " + screenPort + " " + dataPort + " " + audioPort);
            this.ip = ip;
            NativeScreenPort = screenPort;
            AudioPort = audioPort;
            if (ProjectionScreenPort == 0)
                ProjectionScreenPort = screenPort;

            ReadSettings();
            deviceInfo.CurrentScreenMode = IniConfig.ReadIni("MOBILE_SETTINGS", "CurrentScreenMode", 0, IniPath);
            // Casting is projection only; projection is for VIP users.
            if (deviceInfo.CurrentConnectMode == CONNECT_MODE_CAST)
            {
                if (deviceInfo.CurrentScreenMode == 0)
                    deviceInfo.CurrentScreenMode = 1;
            }
            else if (!FormControlPtr.getWebUserHandler().isVip())
            {
                deviceInfo.CurrentScreenMode = 0;
            }

            int ret = ConnectApiPtr.CreateDevice(ip, maControlPort, apkControlPort, dataPort, DisplayhWnd, ControlCallback);
            if (ret == 0)
                ret = ConnectApiPtr.ConnectDevice(0);
            if (ret < 0)
            {
                Log.UserErr("Connect device failed, ret = " + ret);
                ConnectApiPtr.ctr_stop_connect();
                StatisticsOperation.getInstance().addMobileConnectedFailed(FormControlPtr, deviceInfo.Serial ?? ip, ret, 0, "Connect device failed");
                CallUpdateUI(UI_DISCONNECTED);
                return;
            }
            isConnected = true;

            ConnectApiPtr.ctr_get_dev_info();
            ConnectApiPtr.ctr_get_imei();
            ConnectApiPtr.ctr_get_alias();
            ConnectApiPtr.ctr_get_resolution_list();
            ConnectApiPtr.ctr_get_top_apk();
            if (deviceInfo.CurrentScreenMode != 0)
                ConnectApiPtr.ctr_project_start(deviceInfo.Resolution, deviceInfo.CurrentScreenMode, deviceInfo.PictureQuality, deviceInfo.DynamicPictureQuality, 100);
            StartScreen();
            ConnectApiPtr.scr_start_audio_client(ip, audioPort);
            // The form's sound button state carries over to the new session.
            ConnectApiPtr.scr_play_audio_client(FormControlPtr.IsPlaySound());

            // Saved settings go to the new session; from now on the settings window sends its
            // changes here.
            Form_Setting setting = FormControlPtr.getSettingWin();
            setting.GetConnectIntPtr(FormControlPtr, this, ConnectApiPtr);
            setting.SetCurrentMode(deviceInfo.CurrentScreenMode);
            setting.GetCurrentConnectMode(deviceInfo.CurrentScreenMode);
            FormControlPtr.BeginInvoke(new Action(() => setting.SetQuickScreenStatus(deviceInfo.CurrentConnectMode)));
            setting.ClientSettings();
            setting.MobileSettings();
            // The power tab's saved choices too; the tab itself sends them only on a click.
            ConnectApiPtr.ctr_auto_sleep(SettingValue.getInstance().getMobilePhoneAutoSleep());
            ConnectApiPtr.ctr_set_bright_lowest(SettingValue.getInstance().getMobileBrightness());

            StatisticsOperation.getInstance().addMobileConnected(FormControlPtr);
            StatisticsOperation.getInstance().startSendMobileConnectedFailed();
            Log.UserInfo("Connect success, serial: " + deviceInfo.Serial);
            EvlaZo.Main.Tips.SupportMultiTouchUtil.CheckCurrentClientGameMultiEvent(FormControlPtr);
            if (deviceInfo.CurrentScreenMode == 0)
                FormControlPtr.BeginInvoke(new Action(() => new EvlaZo.Main.Tips.NeedLockAppWnd(FormControlPtr, deviceInfo.Serial).ShowWnd()));
            CallUpdateUI(UI_CONNECTED);
        }

        private void StartScreen()
        {
            int port = deviceInfo.CurrentScreenMode == 0 ? NativeScreenPort : ProjectionScreenPort;
            if (ConnectApiPtr.scr_start_screen_client(ip, port, DisplayhWnd, ScreenCallback, deviceInfo.CurrentScreenMode) < 0)
                Log.UserErr("Start screen client failed, port: " + port);
        }

        /// <summary>
        /// Closes audio, screen and control. The object stays, reporting not connected.
        /// </summary>
        public void StopConnect()
        {
            isConnected = false;
            ConnectApiPtr.scr_stop_audio_client();
            ConnectApiPtr.scr_stop_screen_client(0);
            ConnectApiPtr.ctr_stop_connect();
        }

        /// <summary>
        /// Stream settings saved by the settings window (the screen mode is read on connect only).
        /// </summary>
        private void ReadSettings()
        {
            deviceInfo.Resolution = IniConfig.ReadIni("MOBILE_SETTINGS", "Resolution", 720, IniPath);
            deviceInfo.PictureQuality = IniConfig.ReadIni("MOBILE_SETTINGS", "PictureQuality", 0, IniPath);
            deviceInfo.ScreenCcaptureMode = IniConfig.ReadIni("MOBILE_SETTINGS", "ScreenCcaptureMode", 6, IniPath);
            deviceInfo.DynamicPictureQuality = IniConfig.ReadIni("MOBILE_SETTINGS", "DynamicPictureQuality", 45, IniPath);
            deviceInfo.DecodingMode = IniConfig.ReadIni("CLIENT_SETTINGS", "DecodingMode", 1, IniPath);
            deviceInfo.RenderMode = IniConfig.ReadIni("CLIENT_SETTINGS", "RenderMode", 9, IniPath);
        }

        /// <summary>
        /// Refreshes deviceInfo; the phone's part arrives through the callback.
        /// </summary>
        public void GetDeviceInfo()
        {
            ReadSettings();
            ConnectApiPtr.ctr_get_dev_info();
        }

        /// <summary>
        /// Native (mode 0) or projection (1 AVC, 3 JPEG) on the live session: the phone is told,
        /// and the screen client restarts on the port of that mode, with its audio, the form's
        /// sound state and the client settings, as Connect gives them.
        /// </summary>
        public void ConnectionSwitching(bool native, int mode)
        {
            Log.UserInfo("Connection switching, native: " + native + " mode: " + mode);
            ReadSettings();
            deviceInfo.CurrentScreenMode = mode;
            ConnectApiPtr.scr_stop_audio_client();
            ConnectApiPtr.scr_stop_screen_client(0);
            if (native)
                ConnectApiPtr.ctr_project_disconnect();
            else
                ConnectApiPtr.ctr_project_start(deviceInfo.Resolution, mode, deviceInfo.PictureQuality, deviceInfo.DynamicPictureQuality, 100);
            StartScreen();
            ConnectApiPtr.scr_start_audio_client(ip, AudioPort);
            ConnectApiPtr.scr_play_audio_client(FormControlPtr.IsPlaySound());
            Form_Setting setting = FormControlPtr.getSettingWin();
            setting.GetCurrentConnectMode(mode);
            setting.ClientSettings();
        }

        /// <summary>
        /// Phone key as a keysym (65307 Back, 65360 Home, 65440 Menu); state 2 down, 1 up.
        /// </summary>
        public void SendKeyEvents(int key, int state)
        {
            ConnectApiPtr.ctr_key_event(0, key, state);
        }

        /// <summary>
        /// One touch in phone pixels; eventType 2 down, 0 move, 1 up.
        /// </summary>
        public void SendMouseEvents(int x, int y, int eventType)
        {
            ConnectApiPtr.ctr_mouse_events(0, x, y, eventType);
        }

        /// <summary>
        /// 1 pauses the mirror, 2 resumes it.
        /// </summary>
        public void SetPause(int state)
        {
            ConnectApiPtr.ctr_set_pause(state);
            ConnectApiPtr.scr_suspend_screen_client(state);
        }

        public void RefreshScreen()
        {
            ConnectApiPtr.scr_refresh_screen();
        }

        public void GetKeyFrame()
        {
            ConnectApiPtr.ctr_get_keyframe();
        }

        /// <summary>
        /// The current frame as BGRA, getImageWidth * getImageHeight * 4 bytes; &lt; 0 on error.
        /// </summary>
        public int GetScreenData(byte[] buf)
        {
            return ConnectApiPtr.scr_get_screen_data(buf);
        }

        /// <summary>
        /// MP4 of the mirror in the screenshot folder; free users get the watermark.
        /// </summary>
        public void StartRecordingClient()
        {
            string path = SettingValue.getInstance().getSettingValue(SettingConstant.SETTING_SCREEN_SHOT_AND_RECORD_PATH);
            if (StringHelper.IsNullOrEmpty(path))
                path = SettingConstant.SCREEN_SHOT_SAVED_FOLDER;
            Directory.CreateDirectory(path);
            string file = path + Path.DirectorySeparatorChar + deviceInfo.DevNmae + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff") + ".mp4";
            int watermark = FormControlPtr.getWebUserHandler().isVip() ? 0 : 1;
            int ret = ConnectApiPtr.scr_start_recording_client(file, deviceInfo.DevWidth, deviceInfo.DevHeight, deviceInfo.Angle, watermark, 0, 0, 100, 0);
            Log.UserInfo("Start recording " + file + ", ret = " + ret);
        }

        public void StopRecordingClient()
        {
            int ret = ConnectApiPtr.scr_stop_recording_client();
            Log.UserInfo("Stop recording, ret = " + ret);
        }

        private void CallUpdateUI(int message)
        {
            FormControlPtr.BeginInvoke(new Action<int, string, int[]>(FormControlPtr.UpdateUI), new object[] { message, null, null });
        }

        private static string GetString(UInt64 lparam)
        {
            return Marshal.PtrToStringAnsi(new IntPtr((long)lparam));
        }

        /// <summary>
        /// The phone's description: {"serial", "model", "brand", "manufacturer", "sdk", "width",
        /// "height", "angle", "encode_mode", "multi_touch"}; a missing text keeps the known value.
        /// </summary>
        private void SetDeviceInfo(string text)
        {
            JObject json = JObject.Parse(text);
            deviceInfo.Serial = (string)json["serial"] ?? deviceInfo.Serial;
            deviceInfo.Model = (string)json["model"] ?? deviceInfo.Model;
            deviceInfo.DevNmae = deviceInfo.Model;
            deviceInfo.Brand = (string)json["brand"] ?? deviceInfo.Brand;
            deviceInfo.Manufacturer = (string)json["manufacturer"] ?? deviceInfo.Manufacturer;
            deviceInfo.SDKVersion = (string)json["sdk"] ?? deviceInfo.SDKVersion;
            deviceInfo.DevWidth = (int)json["width"];
            deviceInfo.DevHeight = (int)json["height"];
            deviceInfo.Angle = (int)json["angle"];
            deviceInfo.EncodMode = (int)json["encode_mode"];
            deviceInfo.SupportMultiTouch = (bool)json["multi_touch"];
        }

        /// <summary>
        /// What concerns the session is kept here; the rest goes to FormMessage. Nothing may be
        /// thrown back into native code.
        /// </summary>
        private void ControlMessage(IntPtr obj, uint message, uint wparam, UInt64 lparam)
        {
            Log.UserDebug("Control message: " + message + " wparam: " + wparam);
            try
            {
                switch (message)
                {
                    case MSG_DEV_INFO:
                        SetDeviceInfo(GetString(lparam));
                        return;
                    case MSG_ROTATION:
                        // Width and height follow the orientation.
                        if ((wparam % 180 != 0) != (deviceInfo.DevWidth > deviceInfo.DevHeight))
                        {
                            int width = deviceInfo.DevWidth;
                            deviceInfo.DevWidth = deviceInfo.DevHeight;
                            deviceInfo.DevHeight = width;
                        }
                        deviceInfo.Angle = (int)wparam;
                        break;
                    case MSG_IMEI:
                        deviceInfo.Imei = GetString(lparam);
                        break;
                    case MSG_TOP_APK:
                        apkName = GetString(lparam);
                        break;
                }
                FormMessage(message, wparam, lparam);
            }
            catch (Exception e)
            {
                Log.UserErr("Control message " + message + " exception: " + e.ToString());
            }
        }

        /// <summary>
        /// Phone messages for the form, the settings window and the handlers behind them.
        /// </summary>
        private void FormMessage(uint message, uint wparam, UInt64 lparam)
        {
            switch (message)
            {
                case MSG_DISCONNECTED:
                    StopConnect();
                    CallUpdateUI(UI_DISCONNECTED);
                    break;
                case MSG_ALIAS:
                    string alias = GetString(lparam);
                    Form_Setting setting = FormControlPtr.getSettingWin();
                    FormControlPtr.BeginInvoke(new Action(() => setting.SetDeviceName(alias)));
                    break;
                case MSG_ROTATION:
                    // The key engine takes the new size, else touches stay clamped to the old one.
                    FormControlPtr.getGameControlMode().checkValidResolution();
                    break;
                case MSG_IMEI:
                    FormControlPtr.InitMobileInfoFloder(deviceInfo.Imei);
                    break;
                case MSG_RESOLUTION_LIST:
                    int[] list = new int[wparam];
                    Marshal.Copy(new IntPtr((long)lparam), list, 0, (int)wparam);
                    FormControlPtr.getSettingWin().GetResolution(list, wparam);
                    break;
                case MSG_TOP_APK:
                    // A locked key map stays with the locked app.
                    if (FormControlPtr.KeysLock == null || !FormControlPtr.KeysLock.IsGameHotkeyLocked)
                        FormControlPtr.startControlMode(apkName, true, true);
                    else // a lock restored at start: the locked app's keys are loaded once
                        FormControlPtr.startControlMode(FormControlPtr.KeysLock.getLockedAppObject().getPackName(), true, true);
                    break;
                case MSG_SNAPSHOT:
                    ScreenShotUtil.CallbackScreenShot((int)wparam, (int)lparam, FormControlPtr);
                    break;
                case MSG_SCREEN_LOCKED:
                    FormControlPtr.CallbackScreenLocked();
                    break;
                case MSG_SCREEN_UNLOCKED:
                    FormControlPtr.CallbackScreenUnlocked();
                    break;
                case MSG_IME:
                    FormControlPtr.displayInput(wparam != 0);
                    break;
                case MSG_VIP_REPLY:
                    if (lparam == 0)
                        FormControlPtr.getWebUserHandler().doMobileReplyInvalid();
                    else
                        FormControlPtr.getWebUserHandler().doMobileReply(FormControlPtr.getWebUserHandler().doMobileDecrypt(GetString(lparam)));
                    break;
            }
        }

        private void ScreenMessage(int flag, uint message, int wparam, UInt64 lparam)
        {
            Log.UserDebug("Screen message: " + message + " wparam: " + wparam);
            try
            {
                if (message == SCR_MSG_PICTURE_SIZE)
                {
                    deviceInfo.PicWidth = wparam;
                    deviceInfo.PicHeight = (int)lparam;
                    CallUpdateUI(UI_PICTURE_CHANGED);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Screen message " + message + " exception: " + e.ToString());
            }
        }
    }
}
