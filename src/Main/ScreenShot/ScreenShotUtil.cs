/*
 * Takes device screenshots in two steps. doScreenShot reads the format, quality and save-type
 * settings on a background thread, registers a new id in tipDictonary and asks the connection API
 * to write a file or fill a buffer. CallbackScreenShot later gets that id with a result value and
 * finishes the job; for clipboard shots it decodes the buffer kept in shotDictonary. picCount and
 * both dictionaries are shared across threads under shotLock. Each outcome is reported through one
 * of three tip windows.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

using EvlaZo.Common;
using EvlaZo.Setting;
using System.Windows;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

namespace EvlaZo.Main.ScreenShot
{
    public class ScreenShotUtil
    {
        /// <summary>
        /// Holds the current tip window of each kind; the show* helpers close the stored one before
        /// creating its replacement, so tips replace each other rather than stacking.
        /// </summary>
        public static ScreenShotFailed shotFailed = null;
        public static ScreenShotSuccessForFile forFile = null;
        public static ScreenShotSuccessForClipboard forClipboard = null;

        /// <summary>
        /// Request kinds stored in tipDictonary; they tell the callback whether to show the file
        /// tip or read the buffer for the clipboard.
        /// </summary>
        const int SCREENSHOT_TYPE_FILE = 1;
        const int SCREENSHOT_TYPE_CLIPBOARD = 2;

        /// <summary>
        /// picCount is the request id. It is incremented on background threads under shotLock, and
        /// the id sent to the device must match the key in tipDictonary.
        /// </summary>
        static int picCount = 0;
        static readonly object shotLock = new object();
        /// <summary>
        /// Both are keyed by request id: shotDictonary holds clipboard buffers until their
        /// callback, and tipDictonary holds the kind of each pending request.
        /// </summary>
        static Dictionary<int, Byte[]> shotDictonary = null;
        static Dictionary<int, int> tipDictonary = null;

        /// <summary>
        /// 截图
        /// </summary>
        public static void doScreenShot(Form_Control mainFrom)
        {
            // Returns at once without a connected device; the dictionaries are created lazily by
            // the first request that passes this check.
            if (mainFrom == null || !mainFrom.IsDeviceConnected())
            {
                return;
            }

            if (shotDictonary == null)
            {
                shotDictonary = new Dictionary<int, Byte[]>();
            }
            if (tipDictonary == null)
            {
                tipDictonary = new Dictionary<int, int>();
            }

            Thread thread = new Thread(() =>
            {
                String deviceName = "screenshort";
                // The connection is checked again on the worker; if it has dropped, the fallback
                // name "screenshort" prefixes the file.
                if (mainFrom.IsDeviceConnected())
                {
                    deviceName = mainFrom.getConnectionLogic().deviceInfo.DevNmae;
                }

                // Defaults are .jpg, type 1 and quality 100; if the stored format matches none of
                // the three names, these values are used unchanged.
                String fileType = ".jpg";
                int type = SCREENSHOT_TYPE_FILE;
                int quality = 100;

                String pictureFormat = SettingValue.getInstance().getSettingValue(SettingConstant.SCREEN_SHOT_IMAGE_FORMAT);
                if (StringHelper.IsNullOrEmpty(pictureFormat))
                {
                    pictureFormat = SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_JPG.ToString();
                }
                // The stored string is upper-cased before the case-sensitive comparison with each
                // enum name.
                pictureFormat = pictureFormat.ToUpper();

                if (SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_JPG.ToString().Equals(pictureFormat))
                {
                    String imageQuality = SettingValue.getInstance().getSettingValue(SettingConstant.SCREEN_SHOT_IMAGE_QUALITY);
                    // Only the JPG branch reads the quality setting; PNG and BMP requests keep
                    // quality 100.
                    if (!StringHelper.IsNullOrEmpty(imageQuality))
                    {
                        quality = StringHelper.ParseInt(imageQuality);
                    }
                    // The format codes 3, 1 and 2 stored in type are passed to scr_snapshot2file,
                    // and the file extension comes from fileType.
                    type = 3;
                }
                else if (SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_BMP.ToString().Equals(pictureFormat))
                {
                    type = 1;
                    fileType = ".bmp";
                }
                else if (SettingConstant.SCREEN_SHOT_OBJECT.IMAGE_FORMAT_PNG.ToString().Equals(pictureFormat))
                {
                    type = 2;
                    fileType = ".png";
                }

                String path = getRealSavepath();
                try
                {
                    // A failure to create the folder is only logged, and the request still goes
                    // out with the same path.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                        Log.SystemInfo("Create snapshort dir path="+path);
                    }
                }
                catch (Exception e)
                {
                    Log.SystemErr("doScreenShot create dir error. " + e.ToString());
                }

                // The name is <path><separator><device>-<timestamp down to ten-thousandths of a
                // second><extension>; for example, a device named Phone saving PNG gives a name
                // ending in Phone-<yyyy-MM-dd-HH-mm-ss-ffff>.png.
                String name = path + Path.DirectorySeparatorChar + "" + deviceName + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff") + fileType;
                Log.SystemInfo("--snapshort path--" + name);
                Log.SystemInfo("--snapshort format--" + type);
                Log.SystemInfo("--snapshort quality--" + quality);

                String saveType = SettingValue.getInstance().getSettingValue(SettingConstant.SCREEN_SHOT_SAVE_TYPE);
                // An empty save type means file; an unrecognized one sends no request and shows no
                // tip.
                if (StringHelper.IsNullOrEmpty(saveType) || SettingConstant.SCREEN_SHOT_OBJECT.SAVE_TYPE_FILE.ToString().Equals(saveType))
                {
                    try
                    {
                        int id;
                        // The id is taken and registered under the lock before the API call, so
                        // the callback, which looks ids up under the same lock, can match it.
                        lock (shotLock)
                        {
                            id = ++picCount;
                            tipDictonary.Add(id, SCREENSHOT_TYPE_FILE);
                        }
                        mainFrom.getConnectionLogic().ConnectApiPtr.scr_snapshot2file(
                            id, name, (uint)type, quality, 0, 0, 0, 0);
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("doScreenShot File error. " + e.ToString());
                    }
                }
                else if (SettingConstant.SCREEN_SHOT_OBJECT.SAVE_TYPE_CLIPBOARD.ToString().Equals(saveType))
                {
                    try
                    {
                        int id;

                        // The buffer is width × height × 4 bytes plus 10; for example, 1080 × 1920
                        // gives 8,294,410 bytes. The value passes through a string only to become
                        // a uint.
                        uint bufferLen = uint.Parse("" + (mainFrom.getConnectionLogic().deviceInfo.DevWidth * mainFrom.getConnectionLogic().deviceInfo.DevHeight * 4 + 10));
                        Byte[] buffer = new Byte[bufferLen];
                        // The buffer is stored before the call, so a callback that arrives early
                        // can still find it.
                        lock (shotLock)
                        {
                            id = ++picCount;
                            tipDictonary.Add(id, SCREENSHOT_TYPE_CLIPBOARD);
                            shotDictonary.Add(id, buffer);
                        }
                        // Quality is fixed at 100 here, whatever the JPG setting says; the
                        // callback reads its val as the number of bytes filled.
                        mainFrom.getConnectionLogic().ConnectApiPtr.scr_snapshot2buffer(id, buffer, bufferLen, 100,
                            0, 0, 0, 0);
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("doScreenShot Clipboard error. " + e.ToString());
                    }
                }
            });

            thread.Name = "doScreenShot";
            thread.IsBackground = true;
            thread.Start();
        }

        public static void CallbackScreenShot(int id, int val, Form_Control mainFrom)
        {
            // A negative val is reported as failure at once, on the calling thread, before any
            // lookup.
            if (val < 0)
            {
                showScreenShotFailedTip(mainFrom);
                return;
            }

            Thread thread = new Thread(() =>
            {
                // The lookup, decode and tip dispatch all hold shotLock, so doScreenShot cannot
                // register a new id while a result is being handled.
                lock (shotLock)
                if (tipDictonary.ContainsKey(id))
                {
                    int type = tipDictonary[id];
                    switch (type)
                    {
                        case SCREENSHOT_TYPE_FILE:
                            showScreenShotFileTip(mainFrom);
                            break;
                        case SCREENSHOT_TYPE_CLIPBOARD:
                            if (shotDictonary.ContainsKey(id))
                            {
                                // Only the first val bytes form the image, and val must not exceed
                                // the stored buffer's length, or BlockCopy throws.
                                Byte[] readBuffer = new Byte[val];
                                Buffer.BlockCopy(shotDictonary[id], 0, readBuffer, 0, val);

                                BitmapImage bitmap = ToImage(readBuffer);
                                if (bitmap != null)
                                {
                                    Clipboard.SetImage(bitmap);
                                    // The buffer is removed only after a successful decode; the
                                    // tipDictonary entry is removed in either case below.
                                    shotDictonary.Remove(id);
                                    showScreenShotClipboardTip(mainFrom);
                                }
                                else
                                {
                                    showScreenShotFailedTip(mainFrom);
                                }
                                bitmap = null;
                                readBuffer = null;
                            }
                            else
                            {
                                showScreenShotFailedTip(mainFrom);
                            }
                            break;
                    }

                    tipDictonary.Remove(id);
                }
                else
                {
                    // An unknown id, such as one already handled, is reported as failure.
                    showScreenShotFailedTip(mainFrom);
                }
            });

            // Clipboard.SetImage, which this thread calls for clipboard shots, needs an STA
            // thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Name = "CallbackScreenShot";
            thread.IsBackground = true;
            thread.Start();
        }

        private static BitmapImage ToImage(Byte[] byteArray)
        {
            BitmapImage bmp = null;
            try
            {
                // Decoding errors are caught, logged and turned into null, which the callback
                // reports as a failed shot.
                bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.StreamSource = new MemoryStream(byteArray);
                bmp.EndInit();
            }
            catch (Exception e)
            {
                Log.SystemErr("ToImage error. " + e.ToString());
                bmp = null;
            }

            return bmp;
        }

        private static string getRealSavepath()
        {
            String path = SettingValue.getInstance().getSettingValue(SettingConstant.SETTING_SCREEN_SHOT_AND_RECORD_PATH);
            if (StringHelper.IsNullOrEmpty(path))
            {
                // Without a configured folder, SCREEN_SHOT_SAVED_FOLDER is used; the path is not
                // checked here.
                path = SettingConstant.SCREEN_SHOT_SAVED_FOLDER;
            }

            Log.SystemInfo("GET screenshot realPath = " + path);
            return path;
        }

        private static void showScreenShotFileTip(Form_Control mainFrom)
        {
            // Window work is queued to Constants.syncContextTaskScheduler and waited on by a pool
            // task, so the caller, often a worker thread holding shotLock, returns at once.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (forFile != null)
                    {
                        forFile.CloseWnd();
                        forFile = null;
                    }
                   forFile = new ScreenShotSuccessForFile(mainFrom);
                    forFile.ShowWnd();
                }, new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        private static void showScreenShotClipboardTip(Form_Control mainFrom)
        {
            // This follows the file tip's pattern: any open clipboard tip is closed and replaced
            // with a new one.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (forClipboard != null)
                    {
                        forClipboard.CloseWnd();
                        forClipboard = null;
                    }
                   forClipboard = new ScreenShotSuccessForClipboard(mainFrom);
                    forClipboard.ShowWnd();
                }, new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        private static void showScreenShotFailedTip(Form_Control mainFrom)
        {
            // This follows the same pattern for the failure tip.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (shotFailed != null)
                    {
                        shotFailed.CloseWnd();
                        shotFailed = null;
                    }
                   shotFailed = new ScreenShotFailed(mainFrom);
                    shotFailed.ShowWnd();
                }, new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }
    }
}
