/*
 * Wraps two native libraries behind one object: native_client.dll, which controls a remote device
 * and sends it input, and screen_client32.dll, which shows, records and plays its screen and
 * audio. ConnectAPI holds one handle from each library, DevicePtr for control and ScreenPtr for
 * the screen client. Every wrapper passes its handle as the first native argument. The control
 * handle is made by CreateDevice, then ConnectDevice is called, and it is released by
 * ctr_stop_connect. The screen handle is made by scr_start_screen_client and released by
 * scr_stop_screen_client. Most wrappers return ConnectStatus.ENUM_D_ERR_NO_BUFFER while their
 * handle is zero, and otherwise return the native int unchanged.
 */
namespace EvlaZo
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;
    using static System.Net.Mime.MediaTypeNames;
    using static EvlaZo.ConnectAPI;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Web;
    using System.Diagnostics;

    using Process = System.Diagnostics.Process;

    #region ConnectAPI

    /// <summary>
    /// Each instance owns at most one control handle and one screen handle at a time. The two are
    /// independent, so the screen client can run with or without a control connection. The handle
    /// fields at the end of the class are zero whenever no handle is held, and the wrappers test
    /// them before every native call.
    /// </summary>
    public class ConnectAPI
    {
        /// <summary>
        /// Signature of the native control-message callback, using the Cdecl convention. obj
        /// receives the pointer given to device_create; CreateDevice passes the window handle
        /// there. lparam is a full 64-bit value, so it must stay UInt64 for the native stack layout
        /// to match.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ControlCallback(IntPtr obj, uint message, uint wparam, UInt64 lparam);

        /// <summary>
        /// Signature of the screen-client callback, using the Cdecl convention. Unlike
        /// ControlCallback, it carries an int flag where that one carries an object pointer, and
        /// its wparam is signed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ScreenCallback(int flag, uint message, int wparam, UInt64 lparam);

        #region dll_function_export

        /// <summary>
        /// Returns IntPtr.Zero on failure. port is read as an int array; CreateDevice always builds
        /// it with three entries. The delegate is marshaled as a raw function pointer, so the
        /// managed delegate must stay reachable for as long as the native side can call it.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr device_create(String ip, int[] port,
            [MarshalAs(UnmanagedType.FunctionPtr)] ControlCallback message, IntPtr obj);

        /// <summary>
        /// Releases a handle made by device_create. ctr_stop_connect calls it after
        /// device_disconnect and clears DevicePtr only when the return is not negative.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int device_destroy(IntPtr dev);

        /// <summary>
        /// A negative return means failure; ConnectDevice maps that to -2.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int device_connect(IntPtr dev, uint id);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int device_disconnect(IntPtr dev);

        /// <summary>
        /// left, top, right and bottom give the capture rectangle. The string parameter uses the
        /// default ANSI marshaling, like every other string in these imports.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int intsnapshot(IntPtr dev, string file, int quality, UInt32 flag,
            int left, int top, int right, int bottom);

        /// <summary>
        /// One of two overloads of the same entry point. This one takes only the handle; the one
        /// with an extra int is reached through ctr_support_multi_touchs.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int support_multi_touch(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_resolution_list(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_resolution(IntPtr dev, int res);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_fps(IntPtr dev, int fps);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int support_multi_touch(IntPtr dev, int res);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_gop(IntPtr dev, int gop);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_keyframe(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_pause(IntPtr dev, int state);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_encoder(IntPtr dev, int encoder, int quality);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_top_apk(IntPtr dev);
		
		/// <summary>
		/// Touch packet sent by reference to mulit_touch_event. id, x, y and st are marshaled
		/// inline as fixed blocks of 10 ints each, so index i across the four arrays describes one
		/// of up to 10 contacts. Each array should hold exactly 10 entries so that it matches
		/// SizeConst.
		/// </summary>
		public struct mtouch
		{
			public int reserved;
			/// <summary>
			/// The native layout is the reserved int followed by the four 10-int blocks in this
			/// order: id, x, y, st. That makes 164 bytes in total (4 + 4 × 40).
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public int[] id;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public int[] x;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public int[] y;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public int[] st;
		}

        /// <summary>
        /// Takes a flat int array plus an explicit count, as opposed to the fixed-size struct used
        /// by mulit_touch_event. size is passed through as given and is not checked against the
        /// array length.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int mulit_touch_array(IntPtr dev, UInt32 socket, int[] ev, int size);

        /// <summary>
        /// The struct is passed by ref, so native code receives a pointer to a marshaled copy of
        /// mtouch_event.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int mulit_touch_event(IntPtr dev, ref mtouch mt);
        
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int mouse_events(IntPtr dev, UInt32 socket, int x, int y, int state);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int key_event(IntPtr dev, UInt32 socket, int key, int state);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int vip_check(IntPtr dev, int flag, int state, string server, string usr_info);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int decrypt_msg(IntPtr dev, string info);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int connected_dev_info(IntPtr dev, string name, int mode);

        /// <summary>
        /// Boolean parameters use the default Win32 BOOL marshaling, a 4-byte int. The other
        /// Boolean imports below work the same way.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int auto_sleep(IntPtr dev, Boolean isbright);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_bright_lowest(IntPtr dev, Boolean yes);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int enable_sigma_ime(IntPtr dev, Boolean enable);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_sigma_ime_status(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int input_text(IntPtr dev, int type, string tx);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_alias(IntPtr dev, string alias);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_alias(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_dev_info(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int project_connect(IntPtr dev, UInt32 id);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int project_getinfo(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int project_start(IntPtr dev, int res, int enc, int qua, int gop, int qua_r);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int project_set_encoder(IntPtr dev, int res, int enc, int qua, int gop, int qua_r);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int project_disconnect(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_rotation(IntPtr dev);
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_client_version(IntPtr dev, string version);
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_mouse_calibration_model(IntPtr dev, int model);
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_kernel(IntPtr dev, string kernel);
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_mouse_suspension(IntPtr dev);
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_mouse_show(IntPtr dev,Boolean isshow);
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_mouse_location(IntPtr dev, Boolean isout,Boolean drag,int x,int y);

        /// <summary>
        /// Unlike intsnapshot, this takes an extra id, and quality comes after flag rather than
        /// before it. Keep the argument order exactly as declared here.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int snapshot2file(IntPtr dev, int id, string file, UInt32 flag, int quality,
            int left, int top, int right, int bottom);

        /// <summary>
        /// The byte array is pinned and passed as a pointer, and size is sent separately. size
        /// should not exceed buffer.Length, because the native side only learns the capacity from
        /// that number.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int snapshot2buffer(IntPtr dev, int id,
            [MarshalAs(UnmanagedType.LPArray)] byte[] buffer, uint size,
            int quality, int left, int top, int right, int bottom);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int url_upload(IntPtr dev, string apkname, string packagename, string apkurl,
            string iconurl, string tgversion);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int wakeup(IntPtr dev, UInt32 st);

        /// <summary>
        /// A process-wide setting that takes no device handle, so it can be called before
        /// CreateDevice.
        /// </summary>
        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_log_path(string path);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_imei(IntPtr dev);

        [DllImport("native_client.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int download_app_folder(IntPtr dev, String path);


        /****************************screen client******************/
        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr start_screen_client(String ip, int port, IntPtr hWnd,
            [MarshalAs(UnmanagedType.FunctionPtr)] ScreenCallback message, int mode);


        /// <summary>
        /// status is passed through to the native side untouched. scr_stop_screen_client is the
        /// only caller and clears ScreenPtr afterward.
        /// </summary>
        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static void stop_screen_client(IntPtr handle, int status);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int refresh_screen(IntPtr handle);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int screen_setting(IntPtr handle, int decoder, int renderer, int fps,
            int logo, int timestamp);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int screen_effect_setting(IntPtr handle, int flag,
            int brightness, int saturation, int contrast, int reserved);

        /// <summary>
        /// No length travels with the array. The caller has to size it for whatever the native side
        /// writes for the current handle.
        /// </summary>
        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_screen_data(IntPtr handle,
            [MarshalAs(UnmanagedType.LPArray)] byte[] data);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int start_recording_client(IntPtr handle, string path, int src_w, int src_h, int angle,
            int open_watermark, int open_mic, int is4screen, int quality, int caller);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int start_audio_client(IntPtr handle, string ip, int port);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static void stop_audio_client(IntPtr handle);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int stop_recording_client(IntPtr handle);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int suspend_screen_client(IntPtr handle, int state);

        /// <summary>
        /// Fills avc and hevc through the ref parameters and returns a raw pointer to text.
        /// scr_check_d3d_info turns that pointer into a managed string.
        /// </summary>
        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr check_d3d_info(ref int avc, ref int hevc);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int set_screen_log_path(string path);

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int play_audio_client(IntPtr handle, bool play);

        /// <summary>
        /// Returning String makes the marshaler read an ANSI string from the returned pointer. No
        /// handle is needed.
        /// </summary>
        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static String get_device_id();

        [DllImport("screen_client32.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int get_key_frame(IntPtr handle);

        #endregion dll_function_export

        #region control_client

        /// <summary>
        /// Builds the control handle. Returns -1 on failure and ENUM_D_ERR_OK on success. It does
        /// not connect; call ConnectDevice next. It does not release an existing DevicePtr first,
        /// so a second call replaces the stored handle.
        /// </summary>
        public int CreateDevice(string ip, int port_ctl, int port_pro, int port_data, IntPtr hWnd, ControlCallback ControlMessage)
        {
            this.hWnd = hWnd;
            // The order is fixed at control, projection, data; the native side reads the entries
            // by position.
            int[] Port = { port_ctl, port_pro, port_data };
            // hWnd is passed as the callback's obj argument, so each ControlMessage call receives
            // this window handle as its first parameter.
            DevicePtr = device_create(ip, Port, ControlMessage, hWnd);
            if (DevicePtr == IntPtr.Zero)
            {
                Log.UserErr("Create control client failed");
                return -1;
            }

            return (int)ConnectStatus.ENUM_D_ERR_OK;
        }
 
        /// <summary>
        /// Calls device_connect with DevicePtr without checking it for zero first. Run it only
        /// after CreateDevice has succeeded. A negative native result becomes -2; any other result
        /// becomes ENUM_D_ERR_OK, whatever the positive value was.
        /// </summary>
        public int ConnectDevice(uint id)
        {
            int ret = device_connect(DevicePtr, id);
            if (ret < 0)
            {
                Log.UserErr("Connect device client failed");
                return -2;
            }
            Log.UserInfo("Connect device success");
            return (int)ConnectStatus.ENUM_D_ERR_OK;
        }

        /// <summary>
        /// Tears down the control side in two steps, disconnect then destroy. Returns NO_BUFFER if
        /// there is no handle. Otherwise it returns device_destroy's result: a negative value
        /// leaves DevicePtr as it was, and any other value clears it.
        /// </summary>
        public int ctr_stop_connect()
        {
            Log.UserInfo("Stop control connect, start ...");
            int ret = 0;
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            Log.UserInfo("Stop control connect, device disconnect");
            // A failed disconnect does not stop the teardown. Its result is overwritten by the
            // destroy result below.
            ret = device_disconnect(DevicePtr);
            if (ret < 0)
            {
            }

            Log.UserInfo("Stop control connect, device destroy");
            // Returning here skips the reset below. DevicePtr keeps the old handle, so the caller
            // can try again.
            ret = device_destroy(DevicePtr);
            if (ret < 0)
            {
                return ret;
            }

            // Clearing the handle makes every later ctr_ call return NO_BUFFER instead of passing
            // a destroyed handle to native code.
            DevicePtr = IntPtr.Zero;
            Log.UserInfo("Stop control connect, success");
            return ret;
        }



        /// <summary>
        /// This is the guard every DevicePtr wrapper below uses. With no handle it returns
        /// NO_BUFFER without touching native code; otherwise it returns the native int unchanged.
        /// </summary>
        public int ctr_intsnapshot(string file, int quality, uint flag, int left, int top, int right, int bottom)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return intsnapshot(DevicePtr, file, quality, flag, left, top, right, bottom);
        }

        public int ctr_support_multi_touch()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return support_multi_touch(DevicePtr);
        }

        public int ctr_get_resolution_list()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_resolution_list(DevicePtr);
        }

        public int ctr_set_resolution(int res)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_resolution(DevicePtr, res);
        }

        public int ctr_set_fps(int fps)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_fps(DevicePtr, fps);
        }

        /// <summary>
        /// Calls the two-argument support_multi_touch overload. It is the only way into that
        /// overload from outside the class.
        /// </summary>
        public int ctr_support_multi_touchs(int res)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return support_multi_touch(DevicePtr, res);
        }

        public int ctr_set_gop(int gop)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_gop(DevicePtr, gop);
        }

        public int ctr_get_keyframe()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_keyframe(DevicePtr);
        }

        /// <summary>
        /// Copies the caller's arrays into the shared mtouch_event field and sends it by reference.
        /// The arrays are referenced, not copied, so later changes by the caller show up in the
        /// field.
        /// </summary>
        public int ctr_mulit_touch_event(int reserved, int[] id, int[] x, int[] y, int[] st)
        {
            mtouch_event.reserved = reserved;
            mtouch_event.id = id;
            mtouch_event.x = x;
            mtouch_event.y = y;
            mtouch_event.st = st;
            
            // The field assignments above run even when there is no device. In that case
            // mtouch_event still holds the latest arrays when NO_BUFFER is returned.
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return mulit_touch_event(DevicePtr, ref mtouch_event);
        }
        
        /// <summary>
        /// Passes arry and size straight through. For example, arry of length 8 with size 8 sends
        /// eight ints; size is not checked against arry.Length.
        /// </summary>
        public int ctr_mulit_touch_array(UInt32 socket, int[] arry, int size)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return mulit_touch_array(DevicePtr, socket, arry, size);
        }

        public int ctr_mouse_events(UInt32 socket, int x, int y, int state)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return mouse_events(DevicePtr, socket, x, y, state);
        }

        public int ctr_key_event(UInt32 socket, int key, int state)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return key_event(DevicePtr, socket, key, state);
        }

        public int ctr_set_pause(int state)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_pause(DevicePtr, state);
        }

        /// <summary>
        /// Logs the requested encoder before the native call, so the log line appears even if
        /// set_encoder then fails.
        /// </summary>
        public int ctr_set_encoder(int encoder, int quality)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            Log.UserInfo("The current setting encoding mode: " + encoder);
            return set_encoder(DevicePtr, encoder, quality);
        }

        public int ctr_connected_dev_info(string name, int mode)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return connected_dev_info(DevicePtr, name, mode);
        }

        public int ctr_project_connect(uint id)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;
            return project_connect(DevicePtr, id);
        }

        public int ctr_project_start(int res, int enc, int qua, int gop, int qua_r)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return project_start(DevicePtr, res, enc, qua, gop, qua_r);
        }

        public int ctr_project_set_encoder(int res, int enc, int qua, int gop, int qua_r)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return project_set_encoder(DevicePtr, res, enc, qua, gop, qua_r);
        }
        public int ctr_set_alias(string alias)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_alias(DevicePtr, alias);
        }

        public int ctr_get_alias()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_alias(DevicePtr);
        }

        public int ctr_get_dev_info()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_dev_info(DevicePtr);
        }
        
        public int ctr_project_disconnect()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return project_disconnect(DevicePtr);
        }

        public int ctr_get_top_apk()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_top_apk(DevicePtr);
        }

        public int ctr_vip_check(int flag, int state, string server, string usr_info)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return vip_check(DevicePtr, flag, state, server, usr_info);
        }

        public int ctr_decrypt_msg(string info)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return decrypt_msg(DevicePtr, info);
        }

        public int ctr_auto_sleep(Boolean isbright)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return auto_sleep(DevicePtr, isbright);
        }

        public int ctr_set_bright_lowest(Boolean yes)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_bright_lowest(DevicePtr, yes);
        }

        public int ctr_enable_sigma_ime(Boolean enable)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return enable_sigma_ime(DevicePtr, enable);
        }

        public int ctr_get_sigma_ime_status()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_sigma_ime_status(DevicePtr);
        }

        public int ctr_input_text(int type, string tx)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return input_text(DevicePtr, type, tx);
        }

        public int ctr_get_rotation()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_rotation(DevicePtr);
            
        }
        public int ctr_set_client_version(string version)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_client_version(DevicePtr, version);
        }
        public int ctr_set_kernel(string kernel)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_kernel(DevicePtr, kernel);
        }
        /// <summary>
        /// One reusable packet per instance, filled by ctr_mulit_touch_event. Concurrent calls on
        /// the same instance share it.
        /// </summary>
        private mtouch mtouch_event = new mtouch();
        public int ctr_set_mouse_calibration_model(int model)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_mouse_calibration_model(DevicePtr, model);
        }
        public int ctr_get_mouse_suspension()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_mouse_suspension(DevicePtr);
        }
        public int ctr_set_mouse_show(Boolean isshow)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_mouse_show(DevicePtr, isshow);
        }
        public int ctr_set_mouse_location(Boolean isout,Boolean drag,int x,int y)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return set_mouse_location(DevicePtr, isout,drag,x,y);
        }
        /// <summary>
        /// Has no handle guard, because set_log_path takes no device; it works before CreateDevice
        /// and after ctr_stop_connect.
        /// </summary>
        public int ctr_set_log_path(string path)
        {
            return set_log_path(path);
        }
        #endregion control_client

        #region screen_client

        /// <summary>
        /// Creates the screen handle. On failure it returns NO_BUFFER, unlike CreateDevice, which
        /// returns -1. mode and hWnd go straight to the native side. As with the control callback,
        /// the message delegate must be kept alive by the caller.
        /// </summary>
        public int scr_start_screen_client(string ip, int port, IntPtr hWnd, ScreenCallback message, int mode)
        {
            // Overwrites ScreenPtr directly. A handle from an earlier start is not stopped here,
            // so call scr_stop_screen_client first if one exists.
            ScreenPtr = start_screen_client(ip, port, hWnd, message, mode);
            if (ScreenPtr == IntPtr.Zero)
            {
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;
            }
            return (int)ConnectStatus.ENUM_D_ERR_OK;
        }

        /// <summary>
        /// Does nothing when there is no screen handle. Because ScreenPtr is cleared after
        /// stopping, a second call is a no-op, and later scr_ calls return NO_BUFFER.
        /// </summary>
        public void scr_stop_screen_client(int status)
        {
            if (ScreenPtr != IntPtr.Zero)
            {
                stop_screen_client(ScreenPtr, status);
                ScreenPtr = IntPtr.Zero;
            }
        }

        /// <summary>
        /// The scr_ wrappers below check ScreenPtr in the same way the ctr_ wrappers check
        /// DevicePtr.
        /// </summary>
        public int scr_refresh_screen()
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return refresh_screen(ScreenPtr);
        }

        public int scr_screen_setting(int decoder, int renderer, int fps, int logo, int timestamp)
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return screen_setting(ScreenPtr, decoder, renderer, fps, logo, timestamp);
        }

        public int scr_screen_effect_setting(int flag, int brightness, int saturation, int contrast, int reserved)
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return screen_effect_setting(ScreenPtr, flag, brightness, saturation, contrast, reserved);
        }

        /// <summary>
        /// data goes to native code with no length. The buffer has to be large enough for the
        /// current screen data before calling.
        /// </summary>
        public int scr_get_screen_data(byte[] data)
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_screen_data(ScreenPtr, data);
        }

        /// <summary>
        /// All nine settings pass through unchanged. The int flags (open_watermark, open_mic,
        /// is4screen) are plain ints, not Booleans, on both sides.
        /// </summary>
        public int scr_start_recording_client(string path, int src_w, int src_h, int angle,
            int open_watermark, int open_mic, int is4screen, int quality, int caller)
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return start_recording_client(ScreenPtr, path, src_w, src_h, angle,
                 open_watermark, open_mic, is4screen, quality, caller);
        }

        public int scr_start_audio_client(string ip, int port)
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return start_audio_client(ScreenPtr, ip, port);
        }

        /// <summary>
        /// stop_audio_client returns nothing, so a held handle always yields ENUM_D_ERR_OK whatever
        /// happened natively.
        /// </summary>
        public int scr_stop_audio_client()
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            stop_audio_client(ScreenPtr);
            return (int)ConnectStatus.ENUM_D_ERR_OK;
        }

        public int scr_stop_recording_client()
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return stop_recording_client(ScreenPtr);
        }

        public int scr_play_audio_client(Boolean play)
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return play_audio_client(ScreenPtr, play);
        }

        public int scr_suspend_screen_client(int state)
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return suspend_screen_client(ScreenPtr, state);
        }

        /// <summary>
        /// Turns a native char pointer into a string. The ANSI reading comes first and runs up to
        /// the first zero byte. Only if that gives null does it copy exactly 16 bytes and decode
        /// them as UTF-8. No trimming happens there, so zero bytes inside those 16 become '\0'
        /// characters in the result.
        /// </summary>
        static string GetStringFromIntPtr(IntPtr str)
        {
            int i = 16;      // 未知字符串长度;
            string backmessage = Marshal.PtrToStringAnsi(str);
            if (backmessage == null)
            {
                // The fallback length is fixed at i. For example, a 5-byte text followed by 11
                // zero bytes returns a 16-character string that ends in 11 '\0' characters.
                byte[] srcbytes = new byte[i];
                Marshal.Copy(str, srcbytes, 0, i);
                return Encoding.UTF8.GetString(srcbytes);
            }
            return backmessage;
        }

        /// <summary>
        /// Static, so it works without any handle. avc and hevc are written by the native call, and
        /// the returned text comes through GetStringFromIntPtr.
        /// </summary>
        public static string scr_check_d3d_info(ref int avc, ref int hevc)
        {
            return GetStringFromIntPtr(check_d3d_info(ref avc, ref hevc));
        }

        /// <summary>
        /// Like ctr_set_log_path, there is no guard, because the native call takes no handle.
        /// </summary>
        public int scr_set_log_path(string path)
        {
            return set_screen_log_path(path);
        }

        public int scr_get_key_frame()
        {
            if (ScreenPtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_key_frame(ScreenPtr);
        }

        #endregion screen_client
        
        /// <summary>
        /// Returns the raw control handle, which is zero when none is held. The class still owns
        /// it; releasing it from outside would leave DevicePtr pointing at a freed handle.
        /// </summary>
        public IntPtr GetDeviceHandle()
        {
            return DevicePtr;
        }

        /// <summary>
        /// Returns the raw screen handle, which is zero when none is held. The same ownership rule
        /// applies as for GetDeviceHandle.
        /// </summary>
        public IntPtr GetScreenHandle()
        {
            return ScreenPtr;
        }

        /// <summary>
        /// Despite the scr_ prefix, this calls into native_client.dll with DevicePtr. It needs a
        /// control handle and ignores whether the screen client is running.
        /// </summary>
        public int scr_snapshot2file(int id, string file, uint flag, int quality,
            int left, int top, int right, int bottom)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return snapshot2file(DevicePtr, id, file, flag, quality, left, top, right, bottom);
        }

        /// <summary>
        /// Also guarded by DevicePtr rather than ScreenPtr. size is sent as given and should be at
        /// most buffer.Length.
        /// </summary>
        public int scr_snapshot2buffer(int id, byte[] buffer,
            uint size, int quality, int left, int top, int right, int bottom)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return snapshot2buffer(DevicePtr, id, buffer, size, quality, left, top, right, bottom);
        }

        public int ctr_url_upload(string apkname, string packagename, string apkurl,
            string iconurl, string tgversion)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return url_upload(DevicePtr, apkname, packagename, apkurl, iconurl, tgversion);
        }

        /// <summary>
        /// state is passed as the native UInt32 unchanged.
        /// </summary>
        public int ctr_wakeup(uint state)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return wakeup(DevicePtr, state);
        }

        public int ctr_get_imei()
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return get_imei(DevicePtr);
        }

        /// <summary>
        /// path is sent as an ANSI string by the default marshaling.
        /// </summary>
        public int ctr_download_app_folder(String path)
        {
            if (DevicePtr == IntPtr.Zero)
                return (int)ConnectStatus.ENUM_D_ERR_NO_BUFFER;

            return download_app_folder(DevicePtr,path);
        }
        /// <summary>
        /// The window handle saved by CreateDevice, which was also given to device_create as the
        /// callback context.
        /// </summary>
        private IntPtr hWnd = IntPtr.Zero;
        /// <summary>
        /// Control handle from device_create. It is zero before CreateDevice, after a failed
        /// create, and after a successful ctr_stop_connect.
        /// </summary>
        private IntPtr DevicePtr = IntPtr.Zero;
        /// <summary>
        /// Screen handle from start_screen_client. It is zero before a start, after a failed start,
        /// and after scr_stop_screen_client.
        /// </summary>
        private IntPtr ScreenPtr = IntPtr.Zero;
    }

    #endregion ConnectAPI
}
