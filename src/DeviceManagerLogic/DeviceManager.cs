/*
 * Receives progress and error notifications from a native device-manager library about USB and
 * ADB-attached Android devices, turns them into log lines and UI messages, and hands the identity
 * and ports of the first device that finishes initialization to the control form. The constructor
 * configures that library (daemon command line, an adb executable chosen from an INI setting,
 * local asset folders) and starts it with DeviceManagerMessage as its callback.
 * DeviceManagerMessage switches on the message id, splits the packed wParam into 16-bit halves
 * with LOshort and HIshort, and reads device details through the handle in lParam. Every UI update
 * goes through CallUpdateUI, which marshals onto the form's thread. DeviceHashTable is the shared
 * state: the init-completed path adds the first ready serial, the error and scan paths clear it,
 * and CallUpdateUI uses it to drop messages about any other device while one is registered.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections;

using EvlaZo.DeviceInterface;
using EvlaZo.Main.IniConfig;
using EvlaZo.DeviceListInterface;
using EvlaZo.Common;
using EvlaZo.Main.Help;
using EvlaZo.DeviceManagerInterface;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace EvlaZo.DeviceManagerLogic
{
    public class DeviceManager
    {
        /// <summary>
        /// Snapshot of one device, filled in when initialization completes and then passed by value
        /// to FormControlPtr.NewConnectObj, so the form gets its own copy. The completion path sets
        /// Vid, Pid, Serial, DevNmae, Model, Manufacturer, Brand, SDKVersion and DevVid; the other
        /// fields are not assigned in this class.
        /// </summary>
        public struct DeviceInfo
        {
            public int DevVid;
            public int Angle;
            public int CurrentScreenMode;
            public bool IsConnected;
            public int DevWidth;
            public int DevHeight;
            public int PicWidth;
            public int PicHeight;
            /// <summary>
            /// Pid and Vid hold the USB ids as four-digit uppercase hex text, for example a vid of
            /// 0x1A2B becomes "1A2B", while DevVid keeps the same vid as a number.
            /// </summary>
            public string Pid;
            public string Vid;
            public string DevNmae;
            public string Serial;
            public string Manufacturer;//Device manufacturer
            public string Brand;//Device brand
            public string SDKVersion;//Android SDK version
            public string Model;//Device model
            public string Properties;
            public string KernelVersion;//kernel
        }

        /// <summary>
        /// A single shared instance that each completed initialization overwrites field by field,
        /// so fields not set on a later device keep the values from the earlier one.
        /// </summary>
        public DeviceInfo deviceInfo;

        /// <summary>
        /// Matches FormControlPtr.UpdateUI: message is one of the UI_* constants below, info is
        /// free text such as a serial, a name or a decimal vid, and list carries error codes or is
        /// null.
        /// </summary>
        public delegate void UpdateUIInvokeEx(int message, string info, int[] list );
        public DeviceManagerAPI DeviceManagerAPIObj = null;
        private Form_Control FormControlPtr = null;
        private Form_Setting FormSettingPtr = null;
        /// <summary>
        /// DisplayhWnd is only stored; FormhWnd is the handle passed to the native library at
        /// start.
        /// </summary>
        private IntPtr DisplayhWnd = IntPtr.Zero;
        private IntPtr FromhWnd = IntPtr.Zero;

        /// <summary>
        /// Device-side port numbers, filled from the native port array when a device becomes ready,
        /// or set to fixed local values by InitADB.
        /// </summary>
        private int dev_ctr_port = 0;
        private int nat_scr_port = 0;
        private int push_data_port = 0;
        private int others_port = 0;
        private int pro_scr_port = 0;
        private int java_ctr_port = 0;
        private int audio_port = 0;



        private string PhoneName = null;
        private string Vendor = null;

        /// <summary>
        /// Kept in a field so the delegate stays reachable for as long as this object does, which a
        /// callback held by native code needs.
        /// </summary>
        private DeviceManagerAPI.DeviceManagerCallback DeviceManagerCallback = null;
        private UpdateUIInvokeEx UpdateUI = null;
        /// <summary>
        /// Maps a device serial to the value 1. A serial is added only while the table is empty, so
        /// it holds at most one device; that device is the one whose messages CallUpdateUI lets
        /// through.
        /// </summary>
        private Hashtable DeviceHashTable = null;
        /// <summary>
        /// Static, so the path given to SetIniPath applies to every DeviceManager built afterwards;
        /// the constructor reads it.
        /// </summary>
        private static string IniPath = null;
        /// <summary>
        /// The raw ADB setting read from the INI file (for example "adb1"), not the executable
        /// path.
        /// </summary>
        private string CurrentADB = null;
       
        /// <summary>
        /// Replaced in the constructor by one of two paths under ./adb depending on the INI
        /// setting.
        /// </summary>
        string adbPath = "./adb/adb2.exe";
        /// <summary>
        /// Last status line composed by the callback, overwritten by each message that logs a
        /// per-device line.
        /// </summary>
        private string result = null;
        /// <summary>
        /// -1 until IsOkFunc is called, then 0 for true and 1 for false; a package-not-found error
        /// resets it to -1.
        /// </summary>
        int IsOk = -1;

        /// <summary>
        /// Serial taken from the adb devices output by the polling loop in device(), and used by
        /// InitADB to target that device.
        /// </summary>
        private string DeviceID = null;

        // Device manager message ids
        private const uint ADB_INIT_EVENT = 1283;
        /// <summary>
        /// Compared against the message argument that the native library passes to
        /// DeviceManagerMessage.
        /// </summary>
        private const uint USB_DEVICE_ARRIVAL = 1284;
        private const uint USB_DEVICE_REMOVED = 1285;
        private const uint USB_WORK_EVENT = 1286;
        private const uint ADB_DEVICE_CHANGED = 1287;
        private const uint ADB_WORK_NOTIFY = 1290;
        private const uint ADB_FORWARD_NOTIFY = 1291;
        private const uint INIT_EVENT = 1293;
        private const uint INIT_PROPERTIES = 1294;
        private const uint INIT_MA_VERSION = 1295;
        private const uint INIT_MA_MODEL = 1296;
        private const uint INIT_DEAMON = 1297;
        private const uint INIT_APK_MODEL = 1299;
        private const uint INIT_SERVICE = 1300;
        private const uint ERROR_EVENT = 1408;

        // Work states
        private const uint BEGIN_EVENT_WORK = 1;
        /// <summary>
        /// Compared against wParam. Where wParam also packs an error code in its high 16 bits, it
        /// equals none of these values, so the switches fall to their default or else branch.
        /// </summary>
        private const uint END_EVENT_WORK_COMPLETED = 2;
        private const uint END_EVENT_WORK_ERROR = 4;
        private const uint END_EVENT_WORK_TERMINATED = 5;

        // Error event codes
        private const int OP_TIMEOUT = 4;
        /// <summary>
        /// Matched against the low 16 bits of wParam in the ERROR_EVENT case.
        /// </summary>
        private const int TG_USB_NET_CONFLICT = 260;
        private const int TG_DEVICE_REMOVED = 263;
        private const int TG_DEFAULT_GET_DEVICES_FAILED = 265;
        private const int TG_ADB_ERROR = 267;
        private const int TG_PACKAGE_NOT_FOUND = 273;

        // Return codes
        private const int RET_COMPLETED = 0;
        /// <summary>
        /// Read from the high 16 bits of wParam and turned into text by RetCodeToString.
        /// </summary>
        private const int RET_RUNNING = 1;
        private const int RET_TIMEOUT = 2;
        private const int RET_TEMINATE = 3;
        private const int RET_ERROR = -1;
        private const int RET_INVALID_PARAM = -2;
        private const int RET_NOT_ENOUGH_MEMORY = -3;
        private const int RET_MAX_LIMIT = -4;
        private const int RET_NOT_FOUND = -5;
        private const int RET_NOT_EXIST = -6;
        private const int RET_ALREADY_EXIST = -7;
        private const int RET_UNEXCEPTED_INPUT = -8;
        private const int RET_UNEXCEPTED_OUTPUT = -9;
        private const int RET_EXCEPTION = -10;
        private const int RET_ABORT = -11;

        // Callback results
        private const int PM_SUCCESS = 0;
        /// <summary>
        /// Returned to the native library from DeviceManagerMessage; PM_PACKAGE_ERROR and
        /// PM_CALLER_EXIT share the value 7.
        /// </summary>
        private const int PM_DEVICE_ERROR = 6;
        private const int PM_PACKAGE_ERROR = 7;
        private const int PM_CALLER_EXIT = 7;

        // UI messages
        private const int UI_CONNECT_DEVICE = 1;
        /// <summary>
        /// Passed as the message argument of FormControlPtr.UpdateUI to choose what the form shows.
        /// </summary>
        private const int UI_DEVICE_INFO = 2;
        private const int UI_DISPLAY_APP_ROOM = 5;
        private const int UI_OTHER_ERROR = 8;
        private const int UI_CHECK_MA_STATUS = 14;

        // USB vendor ids
        private const uint VendorXiaomi = 0x2717;
        /// <summary>
        /// Only devices whose vid equals one of these two ids get StartActive after initialization
        /// completes.
        /// </summary>
        private const uint VendorGoogle = 0x18D1;


        /// <summary>
        /// The order matters: the callback delegate and log path are set up first, then the adb
        /// executable is chosen, and every Set call on the API object runs before Start, because
        /// Start begins delivering notifications to DeviceManagerMessage. DeviceHashTable is
        /// created only after Start; if a callback runs before then, its uses of the table sit
        /// inside try blocks that log and return.
        /// </summary>
        public DeviceManager( Form_Control FormControlPtr, Form_Setting FormSettingPtr, IntPtr FormhWnd, IntPtr DisplayhWnd)
        {
            this.FromhWnd = FormhWnd;
            this.DisplayhWnd = DisplayhWnd;
            this.FormControlPtr = FormControlPtr;
            this.FormSettingPtr = FormSettingPtr;

            UpdateUI = new UpdateUIInvokeEx(FormControlPtr.UpdateUI);
            DeviceManagerAPIObj = new DeviceManagerAPI();

            DeviceManagerCallback = new DeviceManagerAPI.DeviceManagerCallback(DeviceManagerMessage);
            DeviceManagerAPI.DeviceManagerSetLogFilePath(Constants.TG_LOG_PATH + "DeviceManager.log");

            // Command line the library uses to start the on-device daemon, passed through
            // unchanged to SetDaemonStartCmdline.
            string cmdline = "/data/local/tmp/tcg/mobileagent -o 6 -a -s -t -r 720x1280 -z com.valbetec.tcg &";

            string adb = IniConfig.ReadIni("CLIENT_SETTINGS", "ADB", IniPath);
            // Any value other than exactly "adb1", including a missing setting, selects adb2.exe.
            if (adb != "adb1")
            {
                adbPath = "./adb/adb2.exe";
            }
            else
            {
                adbPath = "./adb/adb.exe";
            }
            CurrentADB = adb;


            // The library keeps these settings and uses them once Start runs: daemon command, adb
            // executable, and the local folders that hold the daemon assets and the APK.
            DeviceManagerAPIObj.SetDaemonStartCmdline(cmdline);
            DeviceManagerAPIObj.SetADBPath(adbPath);
            DeviceManagerAPIObj.SetDaemonLocalDir("./apk/assets");
            DeviceManagerAPIObj.SetServiceLocalDir("./apk");

            // FormhWnd is passed as both window arguments.
            DeviceManagerAPIObj.Start(DeviceManagerCallback, FormhWnd, FormhWnd);


            DeviceHashTable = new Hashtable();
        }

        /// <summary>
        /// Call before constructing a DeviceManager, since the constructor reads the ADB setting
        /// from this path.
        /// </summary>
        public static void SetIniPath(string path)
        {
            IniPath = path;
        }
       
        /// <summary>
        /// Returns the INI value ("adb1" or anything else), not the executable path in adbPath.
        /// </summary>
        public string GetADBPath()
        {
            return CurrentADB;
        }

        // UI update
        private void CallUpdateUI(int message, string device_id, string info, int[] list)
        {

            // Filters messages by device: when device_id is given and exactly one serial is
            // registered, a message for any other serial is logged and dropped. For example, with
            // the table holding "ABC", a message for "XYZ" is discarded while one for "ABC" goes
            // through. With an empty table or a null or empty device_id the message always passes.
            if (!string.IsNullOrEmpty(device_id))
            {
                try
                {
                    if (DeviceHashTable.Count == 1)
                    {
                        if (DeviceHashTable.ContainsKey(device_id))
                        {
                            Log.UserWarning("Effective message ... message: " + message + " device_id: " + device_id);
                        }
                        else
                        {
                            Log.UserWarning("Invalid message ... message: " + message + " device_id: " + device_id);
                            return;
                        }
                    }

                }
                catch (Exception ex)
                {
                    Log.UserErr("Exception: " + ex.ToString());
                    return;
                }
            }

            try
            {
                // Call the set thread in the form form
                if (FormControlPtr != null)
                {
                    if (UpdateUI != null)
                    {
                        // Control.Invoke runs UpdateUI on the form's UI thread and blocks the
                        // calling callback thread until it finishes; if it throws (for example
                        // before the form's handle exists), the exception is logged below and the
                        // update is lost.
                        FormControlPtr.Invoke(UpdateUI, new object[] { message, info, list });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.UserErr("DeviceManager call update UI exception " + ex.ToString());
            }

        }

        /// <summary>
        /// Callback from the native library, dispatched on message. lParam is usually a device
        /// handle, but in ADB_WORK_NOTIFY and ADB_FORWARD_NOTIFY it packs two 16-bit counts, in
        /// ERROR_EVENT it points to text, and in ADB_DEVICE_CHANGED it is a device-list handle.
        /// Returns PM_SUCCESS unless a case returns its own code.
        /// </summary>
        private int DeviceManagerMessage( IntPtr message_handle, uint message, uint wParam, uint lParam)
        {
            // info carries the text sent to the UI (Chinese in the install and start steps), while
            // info_en carries the English text that goes to the log.
            string info = null;
            string info_en = null;

            switch (message)
            {
                case INIT_EVENT:
                    {
                        // wParam packs a work state or code in its low 16 bits and a return code
                        // in its high 16 bits. For example 0xFFFF0004 gives low 4 and high -1,
                        // which RetCodeToString turns into "error".
                        short retCode   = LOshort(wParam);
                        short errCode   = HIshort(wParam);
                        string sRet     = RetCodeToString(errCode);
                        Log.UserInfo(sRet);
                        // A zero lParam means there is no device handle, so the case returns
                        // before any DeviceAPI call reads from it.
                        if (lParam == 0) return PM_SUCCESS;
                        IntPtr serialHandle = DeviceAPI.DeviceGetADBSerial(lParam);
                        string serial = GetStringFromIntPtr(serialHandle);           

                        // The switch uses the whole wParam, so only pure values 1, 2, 4 and 5
                        // reach the named cases; a value such as 0xFFFF0004 lands in the default
                        // failure branch.
                        switch (wParam)
                        {
                            case BEGIN_EVENT_WORK:
                                info = "Device initializing...: " + serial;
                                // At the start of initialization the UI is given the serial both
                                // as the filter key and as the text to show.
                                CallUpdateUI(UI_DEVICE_INFO, serial, serial, null);
                                result = serial + " " + info;
                                Log.UserInfo(result);
                                break;
                            case END_EVENT_WORK_TERMINATED:
                                info = "Terminated: " + serial;
                                result = serial + " " + info;
                                Log.UserInfo(result);                                
                                break;
                            case END_EVENT_WORK_ERROR:
                            default:
                                // Failure and every unrecognized state report USB_ERR_006 to the
                                // UI, with the device vid as decimal text in info.
                                info = "Init failed, " + sRet + "  device: " + serial;
                                // Prompt the phone to connect exception
                                int[] errorCodes = new int[] { IErrorConstants.USB_ERR_006 };
                                // Access to VID information
                                string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(lParam));
                                CallUpdateUI(UI_OTHER_ERROR, serial, vid, errorCodes);
                                result = serial + " " + info;
                                Log.UserInfo(result);
                                break;
                            case END_EVENT_WORK_COMPLETED:                                
                                // Completed: register the device if none is registered, copy its
                                // ports and identity into the fields, then hand them to the
                                // control form.
                                info = "Device ready. device: " + serial;
                                result = serial + " " + info;
                                Log.UserInfo(result);
                                //---------
                                // Record the mobile VID and  PID
                                try
                                {
                                    // Only the first ready device is recorded; while a serial is
                                    // present, later devices are not added.
                                    if (DeviceHashTable.Count == 0)
                                    {
                                        Log.UserInfo("Add new device: " + serial);
                                        DeviceHashTable.Add(serial, 1);
                                        foreach (string key in DeviceHashTable.Keys)
                                        {
                                            Log.UserInfo(string.Format("key: {0}, value: {1}", key, DeviceHashTable[key]));
                                        }
                                    }
                                    
                                    // Because the table now holds at most one serial, this is true
                                    // only for the registered device; any other device breaks out
                                    // here and never reaches the port copy or NewConnectObj.
                                    if (DeviceHashTable.ContainsKey(serial))
                                    {
                                        Log.UserNotice("No device is currently connected. New devices can be connected: " + serial);
                                        
                                    }
                                    else
                                    {
                                        Log.UserNotice("There is already a device connection. It is not allowed to connect the device: " + serial);
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.UserErr("Device HashTable Exception "+ex.ToString());
                                    // An exception here also skips the rest of the completed path,
                                    // so no connection is created.
                                    break;
                                }
                                //---------------

                                //--------------
                                // Obtain device port number
                                IntPtr devPorts = DeviceAPI.DeviceGetPorts(lParam);
                                // Reads six 16-bit values from the native port array, so that
                                // memory must hold at least six shorts (12 bytes). Index 0 is the
                                // device control port, 1 the native screen port, 2 the push-data
                                // port, 3 the java control port, 4 the projected screen port and 5
                                // the audio port.
                                int portNum = 6;
                                short[] portList = new short[portNum];

                                System.Runtime.InteropServices.Marshal.Copy(devPorts, portList, 0, portNum);
                                Log.UserDebug("Get port num: " + portNum);
                                dev_ctr_port = portList[0];
                                nat_scr_port = portList[1];
                                push_data_port = portList[2];
                                java_ctr_port = portList[3];
                                pro_scr_port = portList[4];
                                audio_port = portList[5];

                                //--------------
                                // Vendor
                                IntPtr vendorPR = DeviceAPI.DeviceGetUSBVendor(lParam);
                                // Vendor comes from the USB descriptor; PhoneName is the product
                                // model reported for the device and is used for both DevNmae and
                                // Model.
                                Vendor = GetStringFromIntPtr(vendorPR);

                                IntPtr productPR = DeviceAPI.DeviceGetProductModel(lParam);
                                PhoneName = GetStringFromIntPtr(productPR);

                                //--------------
                                // Mobile U bus information  VID  PID
                                uint device_vid = DeviceAPI.DeviceGetVid(lParam);
                                // Raw USB ids, used for the hex text below, for the numeric DevVid
                                // and for the StartActive vendor check.
                                uint device_pid = DeviceAPI.DeviceGetPid(lParam);


                                // "X4" gives at least four uppercase hex digits, for example
                                // 0x00AB becomes "00AB".
                                deviceInfo.Vid = device_vid.ToString("X4"); //vendor USB device information
                                deviceInfo.Pid = device_pid.ToString("X4");
                                deviceInfo.Serial = serial;

                                deviceInfo.DevNmae = PhoneName;
                                deviceInfo.Model = PhoneName;


                                IntPtr manufacturer = DeviceAPI.DeviceGetProductManufacturer(lParam);
                                deviceInfo.Manufacturer = GetStringFromIntPtr(manufacturer);

                                IntPtr brand = DeviceAPI.DeviceGetProductBrand(lParam);
                                deviceInfo.Brand = GetStringFromIntPtr(brand);

                                IntPtr sdk = DeviceAPI.DeviceGetSDKVersion(lParam);
                                deviceInfo.SDKVersion = GetStringFromIntPtr(sdk);

                                // Numeric copy of the vid.
                                deviceInfo.DevVid = (int)device_vid;

                                Log.UserInfo("Device: PhoneName: " + PhoneName + " USBVendor: " + Vendor + " Vid: " + deviceInfo.Vid + " Pid: " + deviceInfo.Pid + " Serial: " + serial +
                                    " Manufacturer: " + deviceInfo.Manufacturer + " Brand: " + deviceInfo.Brand + " SDKVersion: " + deviceInfo.SDKVersion + " Model: " + deviceInfo.Model);



                                // The form receives the product model as the text to show for this
                                // serial.
                                CallUpdateUI(UI_DEVICE_INFO, serial, PhoneName, null);

                                // StartActive receives the four-digit hex vid string, and only for
                                // the two vendor ids declared above.
                                if (device_vid == VendorXiaomi || device_vid == VendorGoogle) DeviceManagerAPIObj.StartActive(deviceInfo.Vid);

                                // The order here differs from the native array order: index 0
                                // device control, 1 java control, 2 projected screen, 3 native
                                // screen, 4 audio, 5 push data. NewConnectObj depends on this
                                // order, so both must change together.
                                int[] portlist = new int[] { dev_ctr_port, java_ctr_port, pro_scr_port, nat_scr_port, audio_port, push_data_port };
                                FormControlPtr.NewConnectObj(portlist, deviceInfo);

                                break;
                        }

                        // Leaves the outer switch, so INIT_EVENT returns PM_SUCCESS at the end of
                        // the method in every branch except the early zero-lParam return.
                        break;
                    }
                case ERROR_EVENT:
                    {
                        // The serial stays empty when lParam is zero or the text is empty;
                        // CallUpdateUI then skips its device filter.
                        string serial = "";
                        if (lParam != 0)
                        {
                            // Here lParam is read as a pointer to text rather than as a device
                            // handle.
                            IntPtr get_device_id = new IntPtr((int)lParam);
                            string device_Serial = GetStringFromIntPtr(get_device_id);
                            if (!string.IsNullOrEmpty(device_Serial))
                            {

                                // The text is split on spaces, each piece is logged, and the first
                                // piece is taken as the serial; for example "ABC123 extra" gives
                                // the serial "ABC123".
                                string[] info1 = device_Serial.Split(' ');


                                foreach (string item in info1)
                                {
                                    Log.UserInfo(" " + item);
                                }

                                serial = info1[0];




                            }

                        }

                        // Only the low 16 bits select the error; the high half is not read in this
                        // case.
                        short retCode   = LOshort(wParam);
                       
                        
                        int[] nlist_err; 
                        // ADB access error: USB_ERR_0010 is shown, then the callback thread sleeps
                        // 4 seconds before returning PM_DEVICE_ERROR, so the native caller waits
                        // that long.
                        if (retCode == TG_ADB_ERROR)//Error in accessing adb
                        {
                            nlist_err = new int[] { IErrorConstants.USB_ERR_0010 };
							
                            //Update the corresponding UI interface
                            CallUpdateUI(UI_OTHER_ERROR, serial, null, nlist_err);
                            // Blocks the thread that called back for 4000 ms.
                            Thread.Sleep(4000);
                            return PM_DEVICE_ERROR;
                        }
                        else if (retCode == TG_DEVICE_REMOVED)//reduce the rmvable device
                        {
                            // Removal shows CANT_CONTROL_ERR_0012 and returns PM_DEVICE_ERROR; the
                            // registered serial stays in DeviceHashTable on this path.
                            nlist_err = new int[] { IErrorConstants.CANT_CONTROL_ERR_0012 };
                            CallUpdateUI(UI_OTHER_ERROR, serial, null, nlist_err);
                            return PM_DEVICE_ERROR;

                        }
                        else if(retCode == TG_PACKAGE_NOT_FOUND)
                        {
                             // Clears any earlier OK choice before USB_ERR_0019 is shown, then
                             // returns PM_PACKAGE_ERROR.
                             IsOk = -1;
                            nlist_err = new int[] { IErrorConstants.USB_ERR_0019 };
                            CallUpdateUI(UI_OTHER_ERROR, serial, null, nlist_err);
                            return PM_PACKAGE_ERROR;
                        }
                        else if(retCode== TG_USB_NET_CONFLICT)//Network environment conflict
                        {
                             // USB and network conflict and the timeout below only show an error
                             // and then return PM_CALLER_EXIT at the end of the case.
                             nlist_err = new int[] { IErrorConstants.USB_ERR_002 };
                            CallUpdateUI(UI_OTHER_ERROR, serial, null, nlist_err);
                        }
                        else if (retCode == OP_TIMEOUT)//waiting for  too long
                        {
                            nlist_err = new int[] { IErrorConstants.USB_ERR_0014 };
                            CallUpdateUI(UI_OTHER_ERROR, serial, null, nlist_err);
                        }
                        else if (retCode == TG_DEFAULT_GET_DEVICES_FAILED) // failed to get the device url
                        {
                            // Tells the UI to return to the connect state and clears the
                            // registered serial, so the next device that completes initialization
                            // can register.
                            CallUpdateUI(UI_CONNECT_DEVICE, serial, null, null);//Reconnect the USB phone screen

                            try
                            {
                                DeviceHashTable.Clear();
                            }
                            catch (Exception e)
                            {
                                Log.UserErr(" :" + e.ToString());
                            }
                        }
                        // Every error code that did not return above, including codes matched by
                        // no branch, ends here.
                        return PM_CALLER_EXIT;
                    }
                case USB_DEVICE_ARRIVAL:
                    // Arrival and removal only log the device's vid, pid and USB serial; a zero
                    // handle is logged as an error.
                    if (lParam == 0)
                    {

                        Log.UserErr("UM_USB_DEVICE_ARRIVAL ERR");
                    }
                    else
                        Log.UserInfo("Detected USB device arrived: vid=" + EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(lParam) + ", pid=" + EvlaZo.DeviceInterface.DeviceAPI.DeviceGetPid(lParam) + ", serial=" + GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetUSBSerial(lParam)) + ".");
                    break;
                case USB_DEVICE_REMOVED:
                    if (lParam == 0)
                    {
                        Log.UserErr("UM_USB_DEVICE_REMOVE ERR");
                    }
                    else
                        Log.UserInfo("Detected USB device removed: vid=" + EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(lParam) + ", pid=" + EvlaZo.DeviceInterface.DeviceAPI.DeviceGetPid(lParam) + ", serial=" + GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetUSBSerial(lParam)) + ".");
                    break;
                case USB_WORK_EVENT:
                    // Log only; info stays null for any state other than the three listed.
                    switch (wParam)
                    {
                        case BEGIN_EVENT_WORK:
                            info = "Scanning USB bus...";
                            break;
                        case END_EVENT_WORK_COMPLETED:
                            info = "Scanning USB bus..., completed.";
                            break;
                        case END_EVENT_WORK_ERROR:
                            info = "Scanning USB bus..., failed.";
                            break;
                    }
                    Log.UserInfo(info);
                    break;
                case ADB_INIT_EVENT:
                    {
                        // Failure and every unrecognized state send USB_ERR_0030 with a null
                        // device_id, so CallUpdateUI's device filter never drops it.
                        bool adbInitFailed = false;
                        switch (wParam)
                        {
                            case BEGIN_EVENT_WORK:
                                info = "ADB initializing...";
                                break;
                            case END_EVENT_WORK_COMPLETED:
                                info = "Found ADB in path";
                                break;
                            case END_EVENT_WORK_ERROR:
                            default:
                                info = "ADB initialization failed, file not found.";
                                adbInitFailed = true;
                                break;
                        }
                        Log.UserInfo(info);
                        if (adbInitFailed)
                        {
                            int[] errorCodes = new int[] { IErrorConstants.USB_ERR_0030 };
                            CallUpdateUI(UI_OTHER_ERROR, null, null, errorCodes);
                        }
                        
                        break;
                    }
                case ADB_WORK_NOTIFY:
                    int[] qlist;
                    switch (wParam)
                    {
                        case BEGIN_EVENT_WORK:
                            info = "Scanning ADB devices...";
                            break;
                        case END_EVENT_WORK_COMPLETED:
                            // lParam packs two counts: the low 16 bits are devices found and the
                            // high 16 bits devices ready. For example 0x00010002 reads as found 2,
                            // ready 1.
                            info = "Scanning ADB devices..., found " + (lParam & 0xffff) + ", ready " + ((lParam >> 16) & 0xffff) + ".";
                            // When no device is ready the UI goes back to the connect state and
                            // the registered serial is cleared, so a device that reconnects can
                            // register again.
                            if (((lParam >> 16) & 0xffff) == 0)
                            {
                                CallUpdateUI(UI_CONNECT_DEVICE, null, null, null);
                                try
                                {
                                    DeviceHashTable.Clear();
                                }
                                catch (Exception ex)
                                {
                                    Log.UserErr(" :" + ex.ToString());
                                }
                            }
                            break;
                        case END_EVENT_WORK_ERROR:
                            // A scan failure shows USB_ERR_003 with no device filter.
                            qlist = new int[] { IErrorConstants.USB_ERR_003 };
                            CallUpdateUI(UI_OTHER_ERROR, null, null, qlist);
                            info = "Scanning ADB devices..., failed.";
                            break;
                    }
                    // info stays null for any wParam other than the three handled values.
                    Log.UserInfo(info);
                    break;
                case ADB_FORWARD_NOTIFY:
                    switch (wParam)
                    {
                        case BEGIN_EVENT_WORK:
                            // Log only: the low 16 bits are the number of devices being forwarded,
                            // and the completed message appends the high 16 bits as well.
                            Log.UserInfo("Forwarding " + (lParam & 0xffff) + " ADB devices...");
                            break;
                        case END_EVENT_WORK_COMPLETED:
                            Log.UserInfo("Forwarding " + (lParam & 0xffff) + " ADB devices..., done ." + ((lParam >> 16) & 0xffff));
                            break;
                        case END_EVENT_WORK_ERROR:
                        default:
                            Log.UserInfo("Forwarding " + (lParam & 0xffff) + " ADB devices..., failed.");
                            break;
                    }
                    break;
                case INIT_PROPERTIES:
                    {
                        // Same wParam split and zero-lParam guard as INIT_EVENT; this case only
                        // logs, whichever state arrives.
                        short retCode   = LOshort(wParam);
                        short errCode = HIshort(wParam);
                        string sRet = RetCodeToString(errCode);
                        if (lParam == 0)
                            return PM_SUCCESS;
                        IntPtr serialHandle = DeviceAPI.DeviceGetADBSerial(lParam);
                        string serial = GetStringFromIntPtr(serialHandle);
                        // Any value other than begin or completed, including one whose high half
                        // is set, is reported as a failure together with the return-code text.
                        if (wParam == BEGIN_EVENT_WORK)
                        {
                            info = "Get properties...";
                        }
                        else if (wParam == END_EVENT_WORK_COMPLETED)
                        {
                            info = "Get properties completed";
                        }
                        else
                        {
                            info = "Get properties failed, " + sRet;
                        }
						
                        result = string.Format("{0} {1}", serial, info);
                        Log.UserInfo(result);
                    }

                    break;
                case INIT_MA_VERSION:             
                     {
                         // Version-check progress: the English text is logged and the Chinese text
                         // is shown as a progress line for this serial.
                         short retCode   = LOshort(wParam);
                         short errCode = HIshort(wParam);
                         string sRet = RetCodeToString(errCode);
                         if (lParam == 0)
                             return PM_SUCCESS;
                         IntPtr serialHandle = DeviceAPI.DeviceGetADBSerial(lParam);
                         string serial = GetStringFromIntPtr(serialHandle);

                         if (wParam == BEGIN_EVENT_WORK)
                         {
                             info = "检查MA版本 ...";
                             info_en = "Check daemon version...";

                         }
                         else if (wParam == END_EVENT_WORK_COMPLETED)
                         {
                             info_en = "Check daemon version completed";
                             info = "检查MA版本完成";
                         }
                         else 
                         {
                             info_en = "Check daemon version failed, " + sRet;
                             info = "检查MA版本失败";
                         }
                         // Serial# normal information field
                         result = serial + " " + info_en;
                         Log.UserInfo(result);

                         // All three outcomes go to the UI as a progress line; a failure here
                         // shows no error code.
                         CallUpdateUI(UI_DISPLAY_APP_ROOM, serial, info, null);
                     }                   
                     break;
                case INIT_APK_MODEL:
                        // These case sections have no braces of their own, and all sections of a
                        // C# switch share one declaration space, so their locals carry suffixes to
                        // stay distinct from the others.
                        short retCode_apk   = LOshort(wParam);
                        short errCode_apk  = HIshort(wParam);
                        string sRet_apk = RetCodeToString(errCode_apk);
                        if (lParam == 0)
                            return PM_SUCCESS;
                        IntPtr serialHandle_apk_model = DeviceAPI.DeviceGetADBSerial(lParam);
                        string serial_apk_model = GetStringFromIntPtr(serialHandle_apk_model);
                        {
                            bool bExit = false;
                            // APK install: begin and failure show an error and return a code at
                            // once, so only the completed state goes on to the log and progress
                            // line below.
                            if (wParam == BEGIN_EVENT_WORK)
                            {
                                info_en = "Install apk service...";
                                info = "安装APK ...";

                                int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_005 };
                                CallUpdateUI(UI_OTHER_ERROR, serial_apk_model, null, errorCodes);

                                // Returns 1 to the native library after USB_ERR_005 is shown,
                                // skipping the log below.
                                return 1;
                            }
                            else if (wParam == END_EVENT_WORK_COMPLETED)
                            {
                                info_en = "Install apk service completed";
                                info = "安装APK完成";
                                // Completion asks the form to check the agent status for this
                                // serial.
                                CallUpdateUI(UI_CHECK_MA_STATUS, serial_apk_model, null, null);
                            }
                            else
                            {
                                info_en = "Install apk service failed, " + sRet_apk;
                                bExit = true;
                                info = "安装APK失败，" + sRet_apk;

                                int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_0019 };          
                                CallUpdateUI(UI_OTHER_ERROR, serial_apk_model, null, errorCodes);
                                // Failure shows USB_ERR_0019 and returns 3 to the native library.
                                return 3;
                            }
                            // Reached only in the completed state, because the other two states
                            // return above.
                            result = serial_apk_model + " " + info_en;
                            Log.UserInfo(result);

                            if (bExit) // BeginStart failed
                            {
                                // prompt abnormal connections
                                int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_006 };
                                string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(lParam));//Gets the VID information
                                CallUpdateUI(UI_OTHER_ERROR, serial_apk_model, vid, errorCodes);
                            }
                            else
                            {
                                CallUpdateUI(UI_DISPLAY_APP_ROOM, serial_apk_model, info, null);
                            }
                        }

                    break;
                case INIT_MA_MODEL:
                    //MA
                    {
                        // Agent install progress: begin and completed are shown as progress lines,
                        // while any other state shows USB_ERR_006 with the decimal vid.
                        short retCode_ma = LOshort(wParam);
                        short errCode_ma = HIshort(wParam);
                        string sRet_ma = RetCodeToString(errCode_ma);
                        uint lparam = lParam;
                        if (lparam == 0)
                            return PM_SUCCESS;

                        IntPtr serialHandle_ma_model = DeviceAPI.DeviceGetADBSerial(lParam);
                        string serial_ma_model = GetStringFromIntPtr(serialHandle_ma_model);

                        bool bExit = false;
                        // The else branch also takes a wParam whose high half carries a return
                        // code, since it then equals neither BEGIN_EVENT_WORK nor
                        // END_EVENT_WORK_COMPLETED.
                        if (wParam == BEGIN_EVENT_WORK)
                        {
                            info_en = "Install ma daemon...";
                            info = "安装MA ...";
                        }
                        else if (wParam == END_EVENT_WORK_COMPLETED)
                        {
                            info_en = "Install ma daemon completed";
                            info = "安装MA完成";
                        }
                        else
                        {
                            info_en = "Install ma daemon failed, " + sRet_ma;
                            info = "安装MA失败，" + sRet_ma;
                            bExit = true;
                        }

                        result = serial_ma_model + " " + info_en;
                        Log.UserInfo(result);

                        // Only the failure branch sends an error code; in that case the progress
                        // text is not shown.
                        if (bExit)
                        {
                            int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_006 };
                            string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(lParam));// Access to VID information
                            CallUpdateUI(UI_OTHER_ERROR, serial_ma_model, vid, errorCodes);
                        }
                        else
                        {
                            CallUpdateUI(UI_DISPLAY_APP_ROOM, serial_ma_model, info, null);
                        }
                    }                  
                    break;
                case INIT_SERVICE:
                    // Service start progress follows the same pattern; a failure shows USB_ERR_008
                    // with the decimal vid.
                    short retCode_ser = LOshort(wParam);
                    short errCode_ser = HIshort(wParam);
                    string sRet_ser = RetCodeToString(errCode_ser);
                    if (lParam == 0)
                        return PM_SUCCESS;

                    IntPtr serialHandle_ser = DeviceAPI.DeviceGetADBSerial(lParam); 
                    string serial_ser = GetStringFromIntPtr(serialHandle_ser);
                    {

                        // bExit marks the failure branch, which gets an error code in place of a
                        // progress line.
                        bool bExit = false;
                        if (wParam == BEGIN_EVENT_WORK)
                        {
                            info_en = "Start apk service...";
                            info = "启动APK服务 ...";
                        }
                        else if (wParam == END_EVENT_WORK_COMPLETED)
                        {
                            info_en = "Start apk service completed";
                            info = "启动APK服务完成";
                        }
                        else
                        {
                            bExit = true;
                            info_en = "Start apk service failed." + sRet_ser;
                            info = "启动APK服务失败," + sRet_ser;
                        }
                        result = serial_ser + " " + info_en;
                        Log.UserInfo(result);

                        if (bExit) // Startup  act exception
                        {
                            //Prompt the service to start exception- USB_ERR_008
                            int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_008 };
                            string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(lParam));// Access to VID information
                            CallUpdateUI(UI_OTHER_ERROR, serial_ser, vid, errorCodes);
                        }
                        else
                        {
                            CallUpdateUI(UI_DISPLAY_APP_ROOM, serial_ser, info, null);

                        }
                    }
                    break;
                case INIT_DEAMON:
                    // Daemon start progress follows the same pattern; a failure shows USB_ERR_007
                    // with the decimal vid.
                    short retCode_dem = LOshort(wParam);
                    short errCode_dem = HIshort(wParam);
                    string sRet_dem = RetCodeToString(errCode_dem);
                    if (lParam == 0)
                        return PM_SUCCESS;
                    
                    IntPtr serialHandle_dem = DeviceAPI.DeviceGetADBSerial(lParam);                  
                    string serial_dem = GetStringFromIntPtr(serialHandle_dem);
                    // Only clears the local copy of the handle; the serial text was already copied
                    // out by GetStringFromIntPtr.
                    serialHandle_dem = IntPtr.Zero;
                    {
                        bool bExit = false;

                        // Begin and completed become progress lines; any other state counts as a
                        // failure.
                        if (wParam == BEGIN_EVENT_WORK)
                        {
                            info_en = "Start ma daemon...";
                            info = "启动手机端服务 ...";
                        }
                        else if (wParam == END_EVENT_WORK_COMPLETED)
                        {
                            info_en = "Start ma daemon completed";
                            info = "启动手机端服务完成";
                        }
                        else
                        {
                            bExit = true;
                            info_en = "Start ma daemon failed, " + sRet_dem;
                            info = "启动手机端服务失败，" + sRet_dem;
                        }

                        result = serial_dem + " " + info_en;
                        Log.UserInfo(result);

                        if (bExit) // BeginStart failed
                        {
                            //  Communicate with the front-endPC.APKExceptions - USB_ERR_007
                            int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_007 };
                            string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(lParam));
                            CallUpdateUI(UI_OTHER_ERROR, serial_dem, vid, errorCodes);


                        }
                        else
                        {
                            CallUpdateUI(UI_DISPLAY_APP_ROOM, serial_dem, info, null);
                        }
                    }
                    break;
                case ADB_DEVICE_CHANGED:
                    {
                        // lParam is a device-list handle; a zero handle or a negative length skips
                        // the case with PM_SUCCESS.
                        if (lParam == 0)
                            break;
                        int num = DeviceListAPI.DeviceListLength(lParam);
                        if (num < 0)
                            break;

                        // Entries whose handle is zero are skipped; every other entry is logged
                        // and checked.
                        for (int i = 0; i < num; i++)
                        {
                            uint handle1 = EvlaZo.DeviceListInterface.DeviceListAPI.DeviceListGetByIndex(lParam, i);
                            if (handle1 == 0)
                            {
                                continue;
                            }
                            // The USB serial is used as device_id, so CallUpdateUI drops these
                            // errors for any device other than the registered one.
                            string usbSerial = GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetUSBSerial(handle1));
                            // The driver field shows "started" if started, otherwise "not started"
                            // if installed, otherwise "not installed".
                            string info2 = string.Format("USB device changed, serial:{0}, vendor:{1} {2}, prodcut:{3} {4}, flags:{5}, adb:{6}, driver:{7}, error:{8}",
                                GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetUSBSerial(handle1)),
                                EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(handle1),
                                GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetUSBVendor(handle1)),
                                EvlaZo.DeviceInterface.DeviceAPI.DeviceGetPid(handle1),
                                GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetUSBProduct(handle1)),
                                EvlaZo.DeviceInterface.DeviceAPI.DeviceGetFlags(handle1),
                                EvlaZo.DeviceInterface.DeviceAPI.DeviceIsInterfaceEnabled(handle1) ? "enabled" : "disabled",
                                EvlaZo.DeviceInterface.DeviceAPI.DeviceIsDriverInstalled(handle1) ? "installed" : "not installed",
                                EvlaZo.DeviceInterface.DeviceAPI.DeviceIsDriverStarted(handle1) ? "started" : EvlaZo.DeviceInterface.DeviceAPI.DeviceIsDriverInstalled(handle1) ? "not started" : "not installed",
                                EvlaZo.DeviceInterface.DeviceAPI.DeviceGetError(handle1)
                                );
                            Log.UserInfo(info2);
                            // Fetches the same list entry again by index to read its serial and
                            // connection-type text for the summary line.
                            string serial = GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetUSBSerial(EvlaZo.DeviceListInterface.DeviceListAPI.DeviceListGetByIndex(lParam, i)));
                            string info_pm = GetStringFromIntPtr(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetConnectionTypeString(EvlaZo.DeviceListInterface.DeviceListAPI.DeviceListGetByIndex(lParam, i)));
                            // Checks run in a fixed order and the first failing one wins: ADB
                            // interface disabled, then driver not installed, then driver not
                            // started.
                            string info_err = !EvlaZo.DeviceInterface.DeviceAPI.DeviceIsInterfaceEnabled(handle1) ? "ADB disabled" :
                                !EvlaZo.DeviceInterface.DeviceAPI.DeviceIsDriverInstalled(handle1) ? "Driver not installed" :
                                !EvlaZo.DeviceInterface.DeviceAPI.DeviceIsDriverStarted(handle1) ? "Driver not started" : "Driver started";
                            // Each failing check sends its own error code: USB_ERR_002 when the
                            // interface is disabled, USB_ERR_0016 when the driver is missing,
                            // USB_ERROR_0045 when it is not started. A fully working device sends
                            // nothing.
                            if (EvlaZo.DeviceInterface.DeviceAPI.DeviceIsInterfaceEnabled(handle1) == false)
                            {
                                int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_002 };
                                string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(handle1));//Gets the VID information
                                CallUpdateUI(UI_OTHER_ERROR, usbSerial, vid, errorCodes);

                            }
                            else if (EvlaZo.DeviceInterface.DeviceAPI.DeviceIsDriverInstalled(handle1) == false)
                            {
                                int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERR_0016 };
                                string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(handle1));//Gets the VID information
                                CallUpdateUI(UI_OTHER_ERROR, usbSerial, vid, errorCodes);

                            }
                            else if (EvlaZo.DeviceInterface.DeviceAPI.DeviceIsDriverStarted(handle1) == false)
                            {
                                int[] errorCodes = new int[] { EvlaZo.Main.Help.IErrorConstants.USB_ERROR_0045 };
                                string vid = System.Convert.ToString(EvlaZo.DeviceInterface.DeviceAPI.DeviceGetVid(handle1));//Gets the VID information
                                CallUpdateUI(UI_OTHER_ERROR, usbSerial, vid, errorCodes);

                            }
                            // Summary line: serial, connection type and driver state.
                            Log.UserInfo(serial + " " + info_pm + " " + info_err);
                        }

                    }
                    break;
            }

            // Reached by every case that breaks instead of returning, including message ids no
            // case handles.
            return PM_SUCCESS;
        }

        

        // is ok Button
        public void IsOkFunc(bool ok)
        {
            // true stores 0 and false stores 1; -1 means no answer since the last reset.
            IsOk = ok ? 0 : 1;
        }

        //Scan devices
        public void ScanADB()
        {
            //Scan device
            if (DeviceManagerAPIObj != null)
                DeviceManagerAPIObj.Scan();
        }

        //Get string from address
        private string GetStringFromIntPtr( IntPtr str)
        {
            // Returns the null-terminated ANSI string at the address; a zero pointer gives
            // string.Empty, so callers never receive null.
            int sz = 16;
            // PtrToStringAnsi returns null for a zero pointer, which the check below turns into an
            // empty string.
            string name = Marshal.PtrToStringAnsi(str);
            if (null == name)
            {
                // With a non-zero pointer the fallback copies 16 bytes and decodes them as UTF-8,
                // trailing zero bytes included.
                if (str == IntPtr.Zero)
                    return string.Empty;
                byte[] tmp = new byte[sz];
                Marshal.Copy(str, tmp, 0, sz);
                System.Text.Encoding encode =  System.Text.Encoding.UTF8;
                return encode.GetString(tmp);
            }
            else
                return name;
        }

        //Initializing thread
        private int StartDeviceManager()
        {

            // Only writes a log line and returns 0.
            Log.UserInfo("new DeviceManagerInterface()");

            return 0;
        }

        // get short num from int32 num
        public static short LOshort(uint value)
        {
            
                // Keeps the low 16 bits and reads them as signed, for example 0x0001FFFF gives -1.
                return (short)(value & 0xFFFF);
        }

        // get  short height num from int32 num
        public static short HIshort(uint value)
        {
            
                // Shifts the high 16 bits down and reads them as signed, for example 0x00030002
                // gives 3 and 0xFFFF0000 gives -1.
                return (short)((value >> 16) & 0xFFFF);
        }

 
        private string RetCodeToString(int retcode)
        {
            // Turns a RET_* code into text for the logs, for example -5 gives "not found"; any
            // value not listed gives "Unknown".
            switch (retcode)
            {
                case RET_COMPLETED:
                   return "completed";
                case RET_RUNNING:
                    return "running";
                case RET_TIMEOUT:
                    return "timeout";
                case RET_TEMINATE:
                    return "teminated";
                case RET_ERROR:
                    return "error";
                case RET_INVALID_PARAM:
                    return "invalid parameter";
                case RET_NOT_ENOUGH_MEMORY:
                    return "memory not enough";
                case RET_MAX_LIMIT:
                    return "maximum limit";
                case RET_NOT_FOUND:
                    return "not found";
                case RET_NOT_EXIST:
                    return "not exist";
                case RET_ALREADY_EXIST:
                    return "already exist";
                case RET_UNEXCEPTED_INPUT:
                    return "unexpected input";
                case RET_UNEXCEPTED_OUTPUT:
                    return "unexpected output";
                case RET_EXCEPTION:
                    return "process exception";
                case RET_ABORT:
                    return "abort";
          
                default:
                    return "Unknown";
            }
        }

        // Quote a command line argument so that it cannot add further commands
        private static string QuoteArgument(string value)
        {
            // Removes every double quote from the value and wraps the rest in double quotes; null
            // becomes two quotes with nothing between. For example ab"c becomes "abc" inside
            // quotes.
            return "\"" + (value ?? "").Replace("\"", "") + "\"";
        }

        //adb forward
        private int InitADB()
        {
            // Runs adb2.exe by name, not the adbPath setting: it starts the agent on the device
            // with DeviceID, then adds four port forwards, each announced to the UI first. Command
            // output lands in cmd_result, which each call overwrites and which is never checked.
            // DeviceID has to be set (by device()) beforehand; a null id becomes an empty quoted
            // argument.
            string cmd_result = "";

            // UI_DISPLAY_APP_ROOM makes each step appear as a progress line in the window.
            CallUpdateUI(UI_DISPLAY_APP_ROOM, null, "Start MA", null);//Device connection verification one of the verification methods

            // Starts the agent through adb shell with a command line fixed in this method.
            string adbCmdList_2 = "adb2.exe -s " + QuoteArgument(DeviceID) + " shell "+ "/data/local/tmp/tcg/mobileagent -o 6 -a -s -t -r 720x1280 &";
            Console.WriteLine(adbCmdList_2);
            PublicAPI.RunCMDCommand(adbCmdList_2, out cmd_result);



            CallUpdateUI(UI_DISPLAY_APP_ROOM, null, "ADB forward tcp: 10001 tcp: 12001", null);
            // Each forward maps a local TCP port to a device TCP port: 10001 to 12001, 10003 to
            // 12010, 10002 to 12002 and 10004 to 12003.
            string adbCmdList_0 = "adb2.exe -s " + QuoteArgument(DeviceID) + " forward "+"tcp:10001 "+ "tcp:12001";
            Console.WriteLine(adbCmdList_0);
            PublicAPI.RunCMDCommand(adbCmdList_0, out cmd_result);

            CallUpdateUI(UI_DISPLAY_APP_ROOM, null, "ADB forward tcp:10003 tcp:12010", null);
            string adbCmdList_2_1 = "adb2.exe -s " + QuoteArgument(DeviceID) + " forward " + "tcp:10003 " + "tcp:12010";
            Console.WriteLine(adbCmdList_2_1);
            PublicAPI.RunCMDCommand(adbCmdList_2_1, out cmd_result);

            CallUpdateUI(UI_DISPLAY_APP_ROOM, null, "ADB forward tcp:10002 tcp:12002", null);
            string adbCmdList_1 = "adb2.exe -s " + QuoteArgument(DeviceID) + " forward " + "tcp:10002 " + "tcp:12002";
            Console.WriteLine(adbCmdList_1);
            PublicAPI.RunCMDCommand(adbCmdList_1, out cmd_result);

            CallUpdateUI(UI_DISPLAY_APP_ROOM, null, "ADB forward tcp:10004 tcp:12003", null);
            string adbCmdList_1_1 = "adb2.exe -s " + QuoteArgument(DeviceID) + " forward " + "tcp:10004 " + "tcp:12003";
            Console.WriteLine(adbCmdList_1_1);
            PublicAPI.RunCMDCommand(adbCmdList_1_1, out cmd_result);

            // The fields are set to the local sides of the four forwards whether or not the
            // commands succeeded; audio_port and push_data_port keep their earlier values.
            dev_ctr_port = 10001;
            java_ctr_port = 10003;
            nat_scr_port = 10002;
            pro_scr_port = 10004;

            // Always returns 0.
            return 0;
        }
        
        // call adb devices  scan device
        private void device()
        {
            // Polls adb devices forever and never returns, so it has to run on its own thread.
            // Each pass waits 1 s, runs the command, stores the serial of the last line that
            // reports state "device" in DeviceID, and then waits 5 s. If no line matches, DeviceID
            // keeps its previous value.
            int index = 0;
            while (true)
            {
                // With the 5 s wait at the end of the loop, each pass takes at least 6 seconds.
                Thread.Sleep(1000);
                Console.WriteLine("adb2.exe devices");
                string cmd = "adb2.exe devices";
                Log.UserInfo(cmd);
                string cmd_result = "";
               
                PublicAPI.RunCMDCommand(cmd, out cmd_result);

                // Splits the command output into lines on CRLF.
                string[] tStrArray = Regex.Split(cmd_result, "\r\n", RegexOptions.IgnoreCase);
                Console.WriteLine(cmd_result);// adb devices  output

                List<string> StrList = new List<string>();
                foreach (var item in tStrArray)
                {
                    // Keeps only lines where a tab followed by "device" appears after position 0,
                    // which rules out the header line and states such as offline or unauthorized.
                    if (item.ToString().IndexOf("\tdevice") > 0)
                    {
                        Console.WriteLine(item.ToString());
                        var str = item.ToString() + "#";  //  separator    



                        // Appending "#" lets the split strip the trailing tab and state; for
                        // example "R58M123\tdevice" becomes "R58M123\tdevice#", which splits into
                        // "R58M123" and an empty string, and the empty string is skipped.
                        string[] tStrArray1 = Regex.Split(str, "\tdevice#", RegexOptions.IgnoreCase);
                        for (int i = 0; i < tStrArray1.Length; i++)
                            if (tStrArray1[i].Length > 0)
                            {
                                StrList.Add(tStrArray1[i]);
                                // Overwritten by each matching line, so with several devices
                                // attached the last one listed wins.
                                DeviceID = tStrArray1[i];
                            }

                    }
                }

                string sd = "Found device:   " + DeviceID;
                if (index == 0)
                    index++;

                StrList.Clear();
                // Pause before the next poll.
                Thread.Sleep(5000);
            }

        }
    }
}
