using System;
using System.Drawing;
using System.Windows.Forms;
using EvlaZo.Http.Client;
using EvlaZo.Common;
using EvlaZo.ConnectionLogic;
using EvlaZo.DeviceManagerLogic;

namespace EvlaZo
{
    public partial class Form_Control : Form
    {
        public delegate void UpdateSettingState(int messge, int par);

        private delegate void SetTopMostCallback(bool isTopMost);

        private delegate void UpdateUILoginStatusCallback(int status);

        /// <summary>
        /// Static, so every form in the process shares one value; it defaults to true until
        /// something changes it.
        /// </summary>
        public static bool is32Bit = true;

        /// <summary>
        /// Stays IntPtr.Zero until a handle is assigned, so callers must check for zero before
        /// using it.
        /// </summary>
        public static IntPtr wndHandle = IntPtr.Zero;

        // 国际化版本
        public static bool international = false;

        // 公共代理服务器
        public static ProxySettings proxySettings = null;

        #region 连接
        private Connection ConnectionLogicObj = null;

        /// <summary>
        /// Set by the constructor; it reports USB phones through UpdateUI and NewConnectObj.
        /// </summary>
        private DeviceManager DeviceManagerObj = null;

        /// <summary>
        /// Connection progress and errors along the bottom of the display panel, made on the first
        /// message.
        /// </summary>
        private Label label_ConnectState = null;

        // UpdateUI messages from DeviceManager (Connection sends 3, 6 and 7; Initialization 9, the
        // end of the update check, is only logged)
        private const int UI_CONNECT_DEVICE = 1;
        private const int UI_DEVICE_INFO = 2;
        private const int UI_DISPLAY_APP_ROOM = 5;
        private const int UI_OTHER_ERROR = 8;
        private const int UI_CHECK_MA_STATUS = 14;

        public Connection getConnectionLogic()
        {
            return ConnectionLogicObj;
        }

        public DeviceManager GetDeviceManagerObj()
        {
            return DeviceManagerObj;
        }

        /// <summary>
        /// A new session object; an earlier one is closed first. Called from worker threads.
        /// </summary>
        public void NewConnectionLogicObj(ConnectionType type)
        {
            if (ConnectionLogicObj != null)
            {
                ConnectionLogicObj.StopConnect();
                // No UI_DISCONNECTED follows a replaced session: the new phone's VIP check starts afresh.
                getWebUserHandler().resetMcheckStatus();
            }
            IntPtr hWnd = (IntPtr)Invoke(new Func<IntPtr>(() => panel_Display.Handle));
            ConnectionLogicObj = new Connection(this, hWnd, DstIniFilePath, type);
        }

        /// <summary>
        /// A USB phone that DeviceManager has prepared (its callback thread). Local ports: [0]
        /// control, [1] java control, [2] projection screen, [3] native screen, [4] audio,
        /// [5] push data.
        /// </summary>
        public void NewConnectObj(int[] portlist, DeviceManager.DeviceInfo deviceInfo)
        {
            NewConnectionLogicObj(ConnectionType.Usb);
            ConnectionLogicObj.SetUsbDevice(deviceInfo, portlist[2]);
            ConnectionLogicObj.StartConnect((int)ConnectionType.Usb, "127.0.0.1", portlist[0], portlist[1], portlist[3], portlist[5], portlist[4]);
        }

        /// <summary>
        /// Runs on the UI thread. info: a device name or progress text, for UI_OTHER_ERROR the
        /// phone's vid (decimal) or null; list: one IErrorConstants code for UI_OTHER_ERROR. The
        /// loading picture shows while a phone is being prepared.
        /// </summary>
        public void UpdateUI(int message, string info, int[] list)
        {
            Log.UserInfo("Update UI, message: " + message + " info: " + info);
            switch (message)
            {
                case UI_CONNECT_DEVICE:
                    if (!IsDeviceConnected())
                        ShowConnectState(PropertiesValue.getMessage("tg.connect.state.usb"), false);
                    break;
                case UI_DEVICE_INFO:
                    ShowConnectState(string.Format(PropertiesValue.getMessage("tg.connect.state.device"), info), true);
                    break;
                case UI_DISPLAY_APP_ROOM:
                    ShowConnectState(info, true);
                    break;
                case UI_CHECK_MA_STATUS:
                    ShowConnectState(PropertiesValue.getMessage("tg.connect.state.apk"), true);
                    break;
                case UI_OTHER_ERROR:
                    // With the connection guide's page for the error and the phone's vid, when the guide pack has one.
                    ShowConnectState(PropertiesValue.getMessage("tg.connect.error." + (-list[0])) + " (" + list[0] + ")", false,
                        EvlaZo.Main.Help.UpdateConnGuidePack.getErrUrl(list[0].ToString(), info, "0"));
                    break;
                case Connection.UI_CONNECTED:
                    ConnectSuccessComplete = true;
                    pictureBox_ConnectLoading.Visible = false;
                    if (label_ConnectState != null)
                        label_ConnectState.Visible = false;
                    break;
                case Connection.UI_DISCONNECTED:
                    ConnectSuccessComplete = false;
                    // The next phone's VIP check is not taken as one already under way.
                    getWebUserHandler().resetMcheckStatus();
                    ShowConnectState(PropertiesValue.getMessage("tg.connect.state.usb"), false);
                    break;
                case Connection.UI_PICTURE_CHANGED:
                    PictureW = ConnectionLogicObj.deviceInfo.PicWidth;
                    PictureH = ConnectionLogicObj.deviceInfo.PicHeight;
                    Ratio = (double)PictureW / PictureH;
                    if (FullScreen || MaximizationMode)
                        ProrataCalculateDisplayPanelRect(FullScreen);
                    else if (!IsGameCore())
                        BestDisplay();
                    if (getGameControlMode() != null && getGameControlMode().getControlMacro() != null && getGameControlMode().getControlMacro().RestartSmartKeyInit)
                        getGameControlMode().getControlMacro().doSmartKeyInit();
                    break;
            }
            // Smart keys follow the picture: 3 and 7 resize, 6 drops the frame buffers.
            if ((message == Connection.UI_CONNECTED || message == Connection.UI_DISCONNECTED || message == Connection.UI_PICTURE_CHANGED)
                && ConnectionLogicObj != null && getGameControlMode() != null)
            {
                getGameControlMode().getSmartImageSeek().WheelSmartMatchPictures.HandleImageSeekMsg(message, ConnectionLogicObj.deviceInfo);
            }
        }

        private void ShowConnectState(string text, bool loading, string guideUrl = null)
        {
            if (label_ConnectState == null)
            {
                label_ConnectState = new Label();
                label_ConnectState.Dock = DockStyle.Bottom;
                label_ConnectState.TextAlign = ContentAlignment.MiddleCenter;
                label_ConnectState.ForeColor = Color.White;
                // A guide page given with the text opens on a click, in the browser as the help pages do.
                label_ConnectState.Click += (s, e) =>
                {
                    try
                    {
                        if (label_ConnectState.Tag != null)
                            System.Diagnostics.Process.Start((string)label_ConnectState.Tag);
                    }
                    catch (Exception)
                    {
                    }
                };
                panel_Display.Controls.Add(label_ConnectState);
            }
            label_ConnectState.Text = text;
            label_ConnectState.Tag = guideUrl;
            label_ConnectState.Cursor = guideUrl != null ? Cursors.Hand : Cursors.Default;
            label_ConnectState.Font = new Font(label_ConnectState.Font, guideUrl != null ? FontStyle.Underline : FontStyle.Regular);
            label_ConnectState.Visible = true;
            pictureBox_ConnectLoading.Visible = loading;
        }
        #endregion

        /// <summary>
        /// Every overridden surface returns the same colour, so menus and toolbars paint flat with
        /// no gradient or visible border; for example (36, 37, 74) gives one dark shade everywhere.
        /// </summary>
        public class CustomColorTable : ProfessionalColorTable
        {
            /// <summary>
            /// These defaults are always replaced, because the only constructor assigns all three
            /// fields.
            /// </summary>
            private int r = 36;
            private int g = 37;
            private int b = 74;
            /// <summary>
            /// Color.FromArgb throws ArgumentException unless each of r, g and b lies in 0 to 255,
            /// so out-of-range values surface on the first paint, not here.
            /// </summary>
            public CustomColorTable(int r, int g, int b)
            {
                this.r = r;
                this.g = g;
                this.b = b;
            }
            public override Color ToolStripBorder
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripDropDownBackground
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripGradientBegin
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripGradientEnd
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripGradientMiddle
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginGradientBegin
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginGradientEnd
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginGradientMiddle
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginRevealedGradientBegin
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginRevealedGradientEnd
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginRevealedGradientMiddle
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
        }

        private EvlaZo.GameHotKey.Lock.GameKeysHandler gameKeysHandler = null;

        /// <summary>
        /// Refreshes the key overlay for the app the keys belong to after a lock change.
        /// </summary>
        public EvlaZo.GameHotKey.Lock.GameKeysHandler GameKeysHandler
        {
            get
            {
                if (gameKeysHandler == null)
                {
                    gameKeysHandler = new EvlaZo.GameHotKey.Lock.GameKeysHandler(this);
                }
                return gameKeysHandler;
            }
        }

        /// <summary>
        /// Starts or stops the raw mouse movement of aiming: each move goes to the key mapping as
        /// "dx&amp;dy" (getLockedOperation().EnqueueTask). Set up on the UI thread, whose message
        /// loop the movements arrive through.
        /// </summary>
        public void ListenMosueEvent(bool isListen)
        {
            Action listen = () =>
            {
                if (isListen)
                {
                    EvlaZo.GameHotKey.Control.GlobalMouseLlistener.startMouseMoveListener(Handle,
                        (dx, dy) => getGameControlMode().getLockedOperation().EnqueueTask(dx + GameHotkeyConstant.SEPARATOR + dy));
                }
                else
                {
                    EvlaZo.GameHotKey.Control.GlobalMouseLlistener.stopMouseMoveListener();
                }
            };
            if (InvokeRequired)
            {
                BeginInvoke(listen);
            }
            else
            {
                listen();
            }
        }

        /// <summary>
        /// A struct, so copies are independent; window size and picture size are kept apart.
        /// </summary>
        private struct DefaultWindowProperties
        {
            public int x;
            public int y;
            public int window_w;
            public int window_h;
            public int picture_w;
            public int picture_h;
        }
    }
}
