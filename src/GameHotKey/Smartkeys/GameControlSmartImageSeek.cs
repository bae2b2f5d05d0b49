/*
 * Finds known markers in screenshots of a connected device by OpenCV template matching, then turns
 * mouse-wheel and hotkey presses into touch swipes and taps at the found positions. Starting loads
 * one template Mat per SmartMatcheElement into an LRU cache and launches two background threads.
 * The seek thread matches one cached template against a fresh screenshot on each pass and records
 * the hit in StoreMatchResult. The wheel thread waits on wheelLock and plays one swipe burst each
 * time startWheel signals it. Points are kept in screenshot coordinates and scaled by
 * switchToMobileLoc only when sent. doClearAndStopOrInit stops both threads before clearing or
 * reinitialising, and the LZTG methods repeat the seek with their own image set and regions.
 */
using System.CodeDom;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Control;
using EvlaZo.GameHotKey.Model;
using System.Threading;
using System.Timers;
using OpenCvSharp;
using System.Collections.Concurrent;
using Point = System.Drawing.Point;
using Timer = System.Timers.Timer;

namespace EvlaZo.GameHotKey.Smartkeys
{
    /// <summary>
    /// One instance holds the match results, cached templates and wheel state for one
    /// GameControlMode. Its seek thread, wheel thread, timer callbacks and public callers all read
    /// and write these fields without locking.
    /// </summary>
    public class GameControlSmartImageSeek
    {
        private GameControlMode controlMode;

        /// <summary>
        /// Both events are static, so every instance of this class shares them. Being
        /// AutoResetEvents, each Set releases one waiting thread and then resets; a Set with no
        /// waiter stays signalled until the next WaitOne.
        /// </summary>
        private static AutoResetEvent imageSeekLock = new AutoResetEvent(false);
        private static AutoResetEvent wheelLock = new AutoResetEvent(false);
        private bool isStopImageSeekThread = false;     //是否停止影像数列线程
        private bool isStopWheelThread = false;         //是否停止影像数列滚轮线程

        /// <summary>
        /// Elements to match, filled by callers through KeyMatches. The start methods read it to
        /// decide which template images to load.
        /// </summary>
        private List<SmartMatcheElement> keyMatches = null;

        /// <summary>
        /// Maps an element's key code to a Hashtable of func point to Point. startWheel and
        /// wheelRelease read the entry stored under SMART_MATCH_FUNCPOINT_MOUSE_WHEEL, so the wheel
        /// only works when some element has that key code.
        /// </summary>
        private Hashtable storeMatchResult = null; //funcPoint,<funcName,point>

        /// <summary>
        /// Cache of element to its template Mat, emptied and refilled by each start method; the
        /// seek loop walks it in the order LRUCacheCollections yields.
        /// </summary>
        private LRUCache<SmartMatcheElement, Mat> elementAndMatchMap = null;

        /// <summary>
        /// Thread name ("WheelThread" or "ImageSeekThread") to Thread, so doClearAndStopOrInit can
        /// find and stop whichever threads are running.
        /// </summary>
        private Hashtable threads = null;

        /// <summary>
        /// Image names that doHandlerMatchResult has stored a result for. Once a name is listed
        /// here, the seek loop searches that element only inside its find rect, or skips it when it
        /// is not set to update in cycles.
        /// </summary>
        private List<string> m_AreaCache = null;    //当前关键点图片的列表缓存
        private string appPackageName = null;
        /// <summary>
        /// Used as a loop variable by the start methods; after loading it refers to the last
        /// template loaded, which is also held in the cache.
        /// </summary>
        private Mat bigTempMat = null; //原图
        private Mat grayTempMat = null; //缩放图
        private OpenCvSharp.Rect bigRect = default(OpenCvSharp.Rect);

        /// <summary>
        /// Scratch for the point being stored; both seek loops write its X and Y and then copy it
        /// into PicAndPointMap.
        /// </summary>
        private Point latestPoint = Point.Empty;

        /// <summary>
        /// Holds the one func point to Point entry from the latest hit. doHandlerMatchResult stores
        /// this same Hashtable object in StoreMatchResult rather than a copy, so a later Clear here
        /// also empties what was stored.
        /// </summary>
        private Hashtable picAndPointMap = null;

        /// <summary>
        /// Set true by each hit and false after a pass with no hit; startWheel sends nothing from
        /// the stored wheel point while it is false.
        /// </summary>
        private bool isNotWheelClick = true;  //用来限制滚轮按键时处理是手按左下角的按键
        /// <summary>
        /// Read once from settings when the instance is built; the wheel thread multiplies it by
        /// 180 to get the step size of each swipe step.
        /// </summary>
        private double wheelPix = SettingValue.getInstance().getMouseWheelPix();
        private Bitmap findImage = null; //原图

        private Timer wheelReleaseCheckTimer = null;                //监测滚轮释放延长的计时器，如果时间延长到定时器，则释放触屏

        /// <summary>
        /// AutoReset is left at its default of true for this timer, so once started it fires every
        /// releaseTime milliseconds until it is replaced and stopped.
        /// </summary>
        private Timer wheelReleaseClickCheckTimer = null;           //监测滚动点击计时器，如果时间延长到定时器，则释放标签

        // 支持是否反向
        private bool isReverseWheel = false;

        /// <summary>
        /// Read at the top of each seek-loop pass; when true the seek thread blocks on
        /// imageSeekLock until pauseImageSeekThread(false) sets it.
        /// </summary>
        private bool isNeedLockImageSeek = false;

        private SmartMatchPictures imageSeekTool = null;

        /// <summary>
        /// Bounds for the wheel point, used only while isNeedWheelArea is true. The start methods
        /// replace the two maxima with the device height and width minus 150; for a 1080-high
        /// device the vertical bound stays 930.
        /// </summary>
        private int maxWheelAreaVertical = 930;
        private int maxWheelAreaHorizontal = 1800;
        private int minWheelArea = 150;
        private bool isNeedWheelArea = false; //查找到的图片，是否需要转动滚轮
        private bool isNeedReleaseNearby = false; //是否需要释放转动滚轮标志

        // 判断纵转还是横转
        private bool isVertical = true;

        /// <summary>
        /// 滚轮滑动点，计时改变值，逐渐推动转动
        /// </summary>
        private Point wheelPoint;

        /// <summary>
        /// 释放时使用的变量
        /// </summary>
        private Point wheelInitPoint;

        /// <summary>
        /// BEGIN means the next burst must first put a touch down; the wheel thread switches it to
        /// MOVE, and wheelRelease sets it back to BEGIN after sending END.
        /// </summary>
        private int wheelEventType = (int)EventType.BEGIN;   //2表示初始化滚轮

        /// <summary>
        /// Holds SMART_MATCH_FUNCPOINT_WHEEL_UP or WHEEL_DOWN once startWheel has run. With UP the
        /// wheel thread adds to the coordinate and with any other value it subtracts, so the
        /// initial -1 moves the same way as DOWN.
        /// </summary>
        private int curWheelStatus = -1;    //为-1表示滚轮没有转动
        private bool isWheelInRelease = false;      //是否有释放操作，如果有，不能继续转动
        /// <summary>
        /// Interval in milliseconds for both timers; the touch is released when no new burst
        /// arrives within 300 ms of the last one.
        /// </summary>
        private int releaseTime = 300;              //计时，如果超过这个时间，则定时器执行

        /// <summary>
        /// Guards the wheel-click long press: startWheel clears it after one press and the click
        /// timer sets it again.
        /// </summary>
        private bool isStartClick = true;           //防止点击按键重复时多次点击
        /// <summary>
        /// The wheel thread sets this to 1 just before it returns, and doClearAndStopOrInit polls
        /// for that value. stopImageSeekFlag works the same way for the seek thread.
        /// </summary>
        private int stopWheelFlag = 0;              //停止滚轮线程标志
        private int stopImageSeekFlag = 0;          //停止识图线程标志
        private Thread m_wheelThread = null;
        private Thread m_imageSeekThread = null;
        /// <summary>
        /// Written with the package name whenever a STOP_INIT request is refused.
        /// </summary>
        private string pluginFailedTipApp = "";


        /// <summary>
        /// Builds the matching tool with the same control mode, so the screenshots it takes and the
        /// coordinates sent here refer to one device.
        /// </summary>
        public GameControlSmartImageSeek(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
            imageSeekTool = new SmartMatchPictures(controlMode);
        }

        public SmartMatchPictures WheelSmartMatchPictures
        {
            get { return imageSeekTool; }
        }

        /// <summary>
        /// Empties the element list, area names, stored results and template cache, releases the
        /// native memory of the working Mats and resets BigRect. It does not stop any thread, so
        /// doClearAndStopOrInit calls it only after both threads have stopped.
        /// </summary>
        public void clearAll()
        {
            if (KeyMatches != null)
            {
                KeyMatches.Clear();    
            }
            if (m_AreaCache != null)
            {
                m_AreaCache.Clear();
            }
            if (StoreMatchResult != null)
            {
                StoreMatchResult.Clear();
            }
            if (ElementAndMatchMap != null)
            {
                ElementAndMatchMap.Clear();
            }
            if (findImage!=null)
            {
                findImage = null;   
            }
            if (grayTempMat!=null)
            {
                grayTempMat.Release();
                grayTempMat = null;
            }

            // The tool's own Mats are released between grayTempMat and bigTempMat; after this
            // call, Mats the tool held may no longer be used.
            imageSeekTool.ReleaseAndClearMat();
            if (bigTempMat!=null)
            {
                bigTempMat.Release();
                bigTempMat = null;
            }
            // BigRect is assigned so the next seek pass starts from an empty rectangle before
            // filling in a region.
            BigRect = default(OpenCvSharp.Rect);

        }

        /// <summary>
        /// 停止程序
        /// </summary>
        /// <param name="msg">0-成功 1-错误 2-重新初始化</param>
        public void doClearAndStopOrInit(int msg)
        {
            // The stop runs on its own background thread because it polls the workers in 100 ms
            // steps and would otherwise block the caller. Any exception inside is logged, and the
            // msg step is skipped.
            Thread stopThread = new Thread(delegate()
            {
                try
                {
                    if (Threads != null && Threads.Count > 0)
                    {
                        foreach (Thread thread in Threads.Values)
                        {
                            if (thread != null)
                            {
                                Thread checkThread = thread;
                                //检查线程是否存活
                                if (checkThread != null && checkThread.IsAlive)
                                {
                                    // Thread names are the keys that initWheelThread and the init
                                    // methods use. A live thread under another name is left
                                    // running, but the map is still cleared.
                                    if (checkThread.Name.Equals("WheelThread"))
                                    {
                                        isStopWheelThread = true;
                                            // The wheel thread normally blocks in
                                            // wheelLock.WaitOne; this Set wakes it so that it can
                                            // see isStopWheelThread and return.
                                            wheelLock.Set();
                                        
                                        while (isStopWheelThread)
                                        {
                                            Thread.Sleep(100);
                                            // stopWheelFlag is 1 only after the thread has left
                                            // its loop. Abort is then applied to a thread that is
                                            // already finishing, and the wait loop waits until
                                            // IsAlive turns false.
                                            if (stopWheelFlag == 1)
                                            {
                                                m_wheelThread.Abort();
                                                while (m_wheelThread.IsAlive)
                                                {
                                                    Thread.Sleep(100);
                                                }
                                                stopWheelFlag = 0;
                                                isStopWheelThread = false;
                                            }
                                        }

                                    }
                                    else if (checkThread.Name.Equals("ImageSeekThread"))
                                    {
                                        // No event is set here, so the seek thread sees the flag
                                        // at the top of its next pass, at most one pass or a 5 s
                                        // sleep later.
                                        isStopImageSeekThread = true;
                                        while (isStopImageSeekThread)
                                        {
                                            Thread.Sleep(100);
                                            if (stopImageSeekFlag == 1)
                                            {
                                                m_imageSeekThread.Abort();
                                                while (m_imageSeekThread.IsAlive)
                                                {
                                                    Thread.Sleep(100);
                                                }
                                                stopImageSeekFlag = 0;
                                                isStopImageSeekThread = false;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                        // Clearing the map and both thread fields lets the next start create fresh
                        // threads.
                        Threads.Clear();
                        m_wheelThread = null;
                        m_imageSeekThread = null;
                    }
                    else
                    {
                        // With no threads registered there is nothing to wait for, so the stop
                        // flags are reset directly; a stale flag would make a new thread exit on
                        // its first check.
                        stopWheelFlag = 0;
                        isStopWheelThread = false;
                        stopImageSeekFlag = 0;
                        isStopImageSeekThread = false;
                    }
                    // STOP only stops the threads, STOP_CLEAR also empties all stored state, and
                    // STOP_INIT reloads the macro script and restarts matching.
                    switch (msg)
                    {
                        case SmartMatchConstant.IMAGE_SEEK_STOP:
                            break;
                        case SmartMatchConstant.IMAGE_SEEK_STOP_CLEAR:
                            clearAll();
                            break;
                        case SmartMatchConstant.IMAGE_SEEK_STOP_INIT:
                            string packName = controlMode.getPackName();
                            // Each refusal below records the package name and returns, leaving
                            // matching stopped. They are checked in order: special connection
                            // mode, a user-defined wheel up/down key, an empty package name, a
                            // missing image folder, and a missing key script file.
                            if (controlMode.getMainFrame() != null && controlMode.getMainFrame().IsSpecialMode())
                            {
                                Log.UserWarning("do Smart Key Init -- fast wifi or usb Connect");
                                pluginFailedTipApp = packName;
                                return;
                            }

                            if (controlMode.isOnGameMode(GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP) || controlMode.isOnGameMode(GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN))
                            {
                                Log.UserWarning("do Smart Key Init -- User customize wheel");
                                pluginFailedTipApp = packName;
                                return;
                            }

                            if (StringHelper.IsNullOrEmpty(packName))
                            {
                                Log.UserWarning("do Smart Key Init -- package name is null");
                                pluginFailedTipApp = packName;
                                return;
                            }

                            // The script is looked up under GAME_SYSTEM_IMAGES_SAVED_FOLDER plus
                            // the package name, while startImageSeekThread loads templates from
                            // SMART_MATCH_FIND_IMAGE_SOURCE plus AppPackageName.
                            String directory = GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER + packName;
                            if (!System.IO.Directory.Exists(directory))
                            {
                                Log.UserWarning("do Smart Key Init -- smartkey file not exists");
                                pluginFailedTipApp = packName;
                                return;
                            }
                            else
                            {
                                String scriptFile = directory + System.IO.Path.DirectorySeparatorChar + SmartMatchConstant.keyFileNmae;
                                if (!System.IO.File.Exists(scriptFile))
                                {
                                    Log.UserWarning("do Smart Key Init -- skey is not exists");
                                    pluginFailedTipApp = packName;
                                    return;
                                }
                                else
                                {
                                    String script = FileOperate.ReadFile(scriptFile);
                                    Log.UserInfo("doSmartKeyInit - get script { " + script + " }.");
                                    // The script is assembled as a macro under the mouse-wheel
                                    // func point. Any running smart-key macro is stopped before
                                    // doMacroSmartKeyInit, so the new macro does not run alongside
                                    // the old one.
                                    controlMode.getControlMacro().assembleImageSeekMacro(script, SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL);
                                    //开始播放缓存池中的内容
                                    controlMode.getControlMacro().stopMacroSmartImageSeek();
                                    controlMode.getControlMacro().doMacroSmartKeyInit();


                                    // The tool's image size is refreshed from the connection
                                    // before starting, so that the screenshots and
                                    // switchToMobileLoc scale by the current stream size.
                                    if (controlMode.IsOpenSmartFunc() && KeyMatches != null)
                                    {
                                        imageSeekTool.RefreshImageSize(controlMode.getMainFrame().getConnectionLogic().getImageWidth,
                                            controlMode.getMainFrame().getConnectionLogic().getImageHeight);
                                        
                                        startImageSeekThread();
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Failures anywhere in stop or init end here with a log line and no retry.
                    Log.SystemInfo("clead stop init. e：" + ex.ToString());
                }
            });
            // As a background thread, the stop sequence does not keep the process alive at
            // shutdown.
            stopThread.IsBackground = true;
            stopThread.Start();
        }

        public void pauseImageSeekThread(Boolean isPause)
        {
            // Pausing has effect only while the seek thread is alive (a background thread, running
            // or waiting). Resuming also sets imageSeekLock, which wakes a thread waiting in WaitOne.
            if (m_imageSeekThread != null && m_imageSeekThread.IsAlive)
            {
                // The flag is read only at the top of the next seek pass, so a pause takes effect
                // after the current pass. Because imageSeekLock is static and auto-reset, a resume
                // Set that finds no waiter stays signalled and lets the next pause pass once.
                NeedLockImageSeek = isPause;
                if (!isPause)
                {
                    imageSeekLock.Set();
                }
            }
        }

        /// <summary>
        /// Loads one template per element from SMART_MATCH_FIND_IMAGE_SOURCE + AppPackageName and
        /// starts the wheel and seek threads. It needs AppPackageName and a filled KeyMatches list
        /// before the call. Any thread already running is not stopped here, so callers go through
        /// doClearAndStopOrInit first.
        /// </summary>
        public void startImageSeekThread()
        {
            // Area bounds come from the device resolution; for a 1920x1080 device,
            // maxWheelAreaVertical is 930 and maxWheelAreaHorizontal is 1770.
            int deviceHeight = ControlMode.getScreenResolutionH();
            int deviceWidth = ControlMode.getScreenResolutionW();
            //获取屏幕的分辨率，将等比例缩小比分后保存
            maxWheelAreaVertical = deviceHeight - 150;
            maxWheelAreaHorizontal = deviceWidth - 150;
            minWheelArea = 150;

            if (AppPackageName == null)
            {
                Log.SystemErr("wheel smart image seek app package name = " + AppPackageName);
                return;
            }

            String matchPath = SmartMatchConstant.SMART_MATCH_FIND_IMAGE_SOURCE + AppPackageName;
            if (!System.IO.Directory.Exists(matchPath))
            {
                Log.SystemErr("wheel smart image seek image file not exists.");
                return;
            }

            // The cache is rebuilt from scratch, so templates from an earlier start are dropped
            // before loading.
            ElementAndMatchMap.Clear();
            foreach (SmartMatcheElement element in KeyMatches)
            {
                if (element!=null)
                {
                    // A single element with a blank key code or image name ends the whole start:
                    // no thread is started, and the cache keeps only the templates loaded before
                    // it.
                    if (element.getKeyCode() == null || element.getKeyCode().Trim() == string.Empty)
                    {
                        return;
                    }
                    if (element.getFindImgName() == null || element.getFindImgName().Trim() == string.Empty)
                    {
                        return;
                    }
                    
                    // Names are changed to their EN form first, so the file path and every later
                    // name comparison use only the EN constants.
                    conversionLanguage(element);

                    bigTempMat = SmartMatchPictures.handleCNPathImage(matchPath + System.IO.Path.DirectorySeparatorChar + element.getFindImgName() + SmartMatchConstant.SMART_MATCH_FIND_IMAGE_SUFFIX);

                    // A template that fails to load is logged and skipped; the other elements
                    // still load.
                    if (bigTempMat == null)
                    {
                        Log.SystemErr(element.getFindImgName() + "wheel smart image seek small mat data is 0");
                        continue;
                    }
                    else
                    {
                        //特殊处理，图片名称是英文环境下的值
                        if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_PITCH_EN)) //纵坐标(水平方向，转动镜头,仰角)
                        {
                            // Each known image name gets a fixed handle value and sim, passed
                            // unchanged to StartImageSeek on every match. Elements with other
                            // names keep the values they already had.
                            element.setHandleVal(8);
                            element.setSim(0.7f);
                        }
                        else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_EN)
                            || element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_EN))
                        {
                            element.setHandleVal(8);
                            element.setSim(0.8f);
                        }
                        else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX6_EN)
                            || element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX9_EN))
                        {
                            element.setHandleVal(8);
                            element.setSim(0.8f);
                        }
                        else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_EN))
                        {
                            element.setHandleVal(8);
                            element.setSim(0.75f);
                        }

                        // The element object itself is the cache key, so its later find rect and
                        // name changes are seen through the same key.
                        ElementAndMatchMap.Add(element, bigTempMat);

                    }
                }
            }

            Log.SystemInfo("start wheel smart image seek");

            try
            {
                // If starting the wheel thread throws, only the seek thread is restarted in the
                // catch. The seek thread is started again there in case it was the one that
                // failed.
                initWheelThread(); //开始滚轮线程
                initSmartImageSeekThread(); //开始识图线程
            }
            catch (Exception ex)
            {
                Log.SystemErr("0.wheel smart image seek thread was error ! e=" + ex);

                initSmartImageSeekThread(); //开始识图线程
                Log.SystemErr("1.wheel smart image seek thread restore*******");
            }
            
        }

        /// <summary>
        /// Drops the old reference without stopping that thread, starts a new background seek
        /// thread, and records it under "ImageSeekThread" so that doClearAndStopOrInit can find it.
        /// </summary>
        public void initSmartImageSeekThread()
        {
            if (m_imageSeekThread != null)
            {
                m_imageSeekThread = null;
            }
            m_imageSeekThread = new Thread(SmartImageSeekThreadStartRun);
            m_imageSeekThread.Name = "ImageSeekThread";
            m_imageSeekThread.IsBackground = true;
            m_imageSeekThread.Start();
            // An existing entry under the same name is overwritten, so the map always refers to
            // the newest seek thread.
            if (Threads.ContainsKey("ImageSeekThread"))
                Threads["ImageSeekThread"] = m_imageSeekThread;
            else
                Threads.Add("ImageSeekThread", m_imageSeekThread);
        }

        /// <summary>
        /// Runs until the stop flag is seen, the device resolution reads as zero or less, or an
        /// exception escapes. Each pass takes a screenshot, tries the first usable cached element,
        /// and breaks out of the foreach after that one attempt. One pass therefore matches at most
        /// one template, and a hit goes through doHandlerMatchResult into StoreMatchResult.
        /// </summary>
        public void SmartImageSeekThreadStartRun()
        {
            Point findPoint = Point.Empty;
            try
            {
                while (true)
                {

                    // Blocks here while paused; the stop check comes after the wait, so a paused
                    // thread first needs imageSeekLock set before it can stop.
                    if (NeedLockImageSeek)
                    {
                        imageSeekLock.WaitOne();
                    }

                    // Setting stopImageSeekFlag before returning is what lets the polling loop in
                    // doClearAndStopOrInit go on.
                    if (isStopImageSeekThread)
                    {
                        findPoint = Point.Empty;
                        stopImageSeekFlag = 1;
                        return;
                    }

                    if (!ControlMode.getMainFrame().getWebUserHandler().isVip())
                    {
                        if (!(imageSeekTool.ScreenWidth != 720 && imageSeekTool.ScreenWidth != 1080 && imageSeekTool.ScreenHeight != 720)
                            || imageSeekTool.ScreenHeight == 1080)
                        {
                            Thread.Sleep(5000);
                            continue;
                        }
                    }

                    // The 50 ms sleep spaces screenshots out, so a pass runs at most about twenty
                    // times a second plus match time.
                    Thread.Sleep(50);
                    #region 将设备当前画面发送到视频流，在识别线程中获取截图

                    // A zero or negative resolution ends the thread for good instead of retrying;
                    // a new start is needed afterwards.
                    if (ControlMode.getScreenResolutionH() <= 0 || ControlMode.getScreenResolutionW() <= 0)
                    {
                        Log.SystemErr("err: jni width | heigth <= 0");
                        return;
                    }
                    // Entries with a null element or template, or a screenshot that comes back
                    // null, fall through to the next entry; every other path breaks, so only one
                    // element is tried per pass.
                    foreach (LRUCache<SmartMatcheElement, Mat>.LRUCacheItem item in ElementAndMatchMap.LRUCacheCollections)
                    {
                        SmartMatcheElement temp = item.LRUKey;
                        if (temp == null)
                        {
                            continue;
                        }
                        Mat tempMat = item.LRUVal;
                        if (tempMat == null)
                        {
                            continue;
                        }
                        string tempCode = temp.getKeyCode();

                        // The screenshot is taken inside the loop, so a null screenshot is retried
                        // with the next entry in the same pass.
                        Mat mat = imageSeekTool.ScreenIntToMat(ControlMode.getScreenResolutionW(), ControlMode.getScreenResolutionH());

                        if (mat == null)
                        {
                            continue;
                        }
                        int w = imageSeekTool.ScreenWidth;
                        int h = imageSeekTool.ScreenHeight;

                        //识别区域
                        changeMaxAndMinWheelArea(temp); //根据存储的类型，修改对应的值

                        // Regions use the screenshot size with a 5 px margin. For a 1280x720
                        // screenshot, ZOOM_PITCH gives X 5, Y 5, width 635, height 715, the left
                        // half. ZOOM_MAP gives X 645, the right half. NEARBY gives width 1130 and
                        // height 355, BOX gives width 1275 and height 715, and PITCH gives 635 by
                        // 355.
                        if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_EN)) //变焦
                        {
                            // bigRect is a shared struct field; setFindRect receives a copy
                            // through BigRect, so later edits here do not change what an element
                            // already holds.
                            bigRect.X = 5;
                            bigRect.Y = 5;
                            bigRect.Width = w / 2 - 5;
                            bigRect.Height = h - 5;
                            temp.setFindRect(BigRect);

                        }
                        else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_EN)) //变焦地图
                        {
                            bigRect.X = w / 2 + 5;
                            bigRect.Y = 5;
                            bigRect.Width = w / 2 - 5;
                            bigRect.Height = h - 5;
                            temp.setFindRect(BigRect);

                        }
                        else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_EN)) //附近
                        {
                            bigRect.X = 5;
                            bigRect.Y = 5;
                            bigRect.Width = w - 150;
                            bigRect.Height = h / 2 - 5;
                            temp.setFindRect(BigRect);

                        }
                        else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX6_EN) 
                            || temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX9_EN)) //BOX
                        {
                            bigRect.X = 5;
                            bigRect.Y = 5;
                            bigRect.Width = w - 5;
                            bigRect.Height = h - 5;
                            temp.setFindRect(BigRect);
                        }
                        else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_PITCH_EN)) //纵坐标(水平方向，转动镜头,仰角)
                        {
                            bigRect.X = 5;
                            bigRect.Y = 5;
                            bigRect.Width = w / 2 - 5;
                            bigRect.Height = h / 2 - 5;
                            temp.setFindRect(BigRect);

                        }



                        // The stored region is searched only after this element already has a
                        // result under its key code and its name is in AreaCache. Until then the
                        // else branch searches without a region.
                        if (default(OpenCvSharp.Rect) != temp.getFindRect()
                        && StoreMatchResult.ContainsKey(tempCode) && AreaCache.Contains((temp.getFindImgName())))
                        {
                            // An element that is found and not set to update in cycles is not
                            // matched again. Leaving findPoint empty also makes the check after
                            // the loop clear isNotWheelClick.
                            if (temp.isCycleUpdate() == false) //如果不需要重新校准
                            {
                                findPoint = Point.Empty;
                                break; //退出当前查询
                            }
                            // The search is limited to the element's find rect, and its sim and
                            // handle value go to StartImageSeek.
                            findPoint = imageSeekTool.StartImageSeek(mat, tempMat, true, temp.getSim(),
                            SmartMatchConstant.SMART_MATCH_METHOD, false, temp.getHandleVal(), temp.getFindRect());


                            if (Point.Empty != findPoint)    //更新数据 updateMap
                            {
                                isNotWheelClick = true;
                                // The returned point is shifted by half the template size. For a
                                // hit at (400, 200) with a 60x40 template the point is (430, 220);
                                // NEARBY then moves it to (430, 250) and BOX to (430, 320).
                                int pointX = findPoint.X + tempMat.Width / 2;
                                int pointY = findPoint.Y + tempMat.Height / 2;
                        
                                isVertical = true;
                                // NEARBY and BOX reverse the wheel direction in startWheel, and
                                // all images here swipe vertically.
                                if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_EN))
                                {
                                    pointY += 30;
                                    isReverseWheel = true;
                                }
                                else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX6_EN)
                                    || temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX9_EN))
                                {
                                    pointY += 100; //宝箱位置转动幅度大些

                                    isReverseWheel = true;
                                }
                                else
                                {
                                    isReverseWheel = false;
                                }

                                // Clearing this shared table also empties the result already
                                // stored for the last key code, since StoreMatchResult holds the
                                // same object.
                                PicAndPointMap.Clear();
                                //setPoint
                                latestPoint.X = pointX;
                                latestPoint.Y = pointY;



                                // After Clear the table holds just this one func point, so the
                                // stored result for a key code is one point.
                                if (PicAndPointMap.ContainsKey(temp.getFuncPoint()))
                                    PicAndPointMap[temp.getFuncPoint()] = LatestPoint;
                                else
                                    PicAndPointMap.Add(temp.getFuncPoint(), LatestPoint);

                                // The stored table for this key code is read back and its point
                                // compared with the new one, in screenshot coordinates.
                                Hashtable tempHash = null;
                                if (StoreMatchResult.ContainsKey(tempCode))
                                    tempHash = StoreMatchResult[tempCode] as Hashtable;
                                if (tempHash != null)
                                {
                                    // The stored value is cast straight to Point; a table without
                                    // this func point gives null here, and the cast throws into
                                    // the catch, which ends the thread.
                                    Point point = (Point)tempHash[temp.getFuncPoint()];
                                    //获取第一次此设备，获取图片，然后保存其相应的位置的情况
                                    if (Point.Empty != point)
                                    {
                                        if (point.X == pointX && point.Y == pointY)
                                        {
                                            //没有位移，则不转化滚轮位置
                                            if (StoreMatchResult.ContainsKey(temp.getFuncPoint()))
                                                StoreMatchResult[temp.getFuncPoint()] = picAndPointMap;
                                            else
                                                StoreMatchResult.Add(temp.getFuncPoint(), LatestPoint);
                                            break;
                                        }
                                    }
                                    // A moved marker goes through doHandlerMatchResult, which
                                    // stores the new point and marks the image name as found.
                                    doHandlerMatchResult(temp, tempCode, picAndPointMap);

                                    break;
                                }
                            }
                            else
                            {
                                //继续用线程查找下一张图片
                                ElementAndMatchMap.Get(temp);
                                // On a miss the entry is read once through Get and the pass ends;
                                // the next pass walks the cache again from the order
                                // LRUCacheCollections then yields.
                                break;
                            }
                        }
                        else
                        {
                            // First search for this element: the direction flags are set before
                            // matching, so they follow the element tried even if it is not found.
                            isVertical = true;
                            if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_EN) // 附近处理
                                || temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX6_EN)
                                || temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX9_EN))
                            {
                                isReverseWheel = true;
                            }
                            else
                            {
                                isReverseWheel = false;
                            }

                            // An empty Rect is passed instead of the element's region for this
                            // first search.
                            findPoint = imageSeekTool.StartImageSeek(mat, tempMat, true, temp.getSim(),
                           SmartMatchConstant.SMART_MATCH_METHOD, false, temp.getHandleVal(), default(OpenCvSharp.Rect));
                            

                            //第一次查找图片，直接将位置存储，并且转动滚轮

                            if (Point.Empty != findPoint)
                            {
                                isNotWheelClick = true;
                                PicAndPointMap.Clear();
                                // Same centring as the update path: a hit at (400, 200) with a
                                // 60x40 template stores (430, 220) before the name-based shifts.
                                latestPoint.X = findPoint.X + tempMat.Width / 2; ;
                                latestPoint.Y = findPoint.Y + tempMat.Height / 2;

                                // NEARBY adds 30 px down and BOX adds 100 px; X is kept.
                                if(temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_EN))
                                {
                                    latestPoint.X = LatestPoint.X; ; // 修复横向校准问题
                                    latestPoint.Y = LatestPoint.Y + 30;
                                }
                                else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX6_EN)
                                    || temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX9_EN))
                                {
                                    latestPoint.X = LatestPoint.X; // 修复横向校准问题
                                    latestPoint.Y = LatestPoint.Y + 100; //宝箱位置转动幅度大些
                                }

                                if (PicAndPointMap.ContainsKey(temp.getFuncPoint()))
                                    PicAndPointMap[temp.getFuncPoint()] = LatestPoint;
                                else
                                    PicAndPointMap.Add(temp.getFuncPoint(), LatestPoint);
                                //进行滚轮的转动

                                doHandlerMatchResult(temp, tempCode, picAndPointMap);

                                // Any hit ends the pass, so the next element waits until a later
                                // pass.
                                break;

                            }
                            else
                            {
                                //继续用线程查找下一张图片
                                ElementAndMatchMap.Get(temp);

                                break;
                            }

                        }
                    }

                    // findPoint is declared outside the loop, so it keeps the last pass's hit
                    // until another branch changes it; a pass that leaves it empty disables the
                    // wheel until the next hit.
                    if (findPoint == Point.Empty)
                    {
                        isNotWheelClick = false;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the seek thread; it is not restarted here, and
                // stopImageSeekFlag stays 0.
                Log.SystemErr("wheel smart image seek thread Exception .e=" + ex);
                findPoint = Point.Empty;
            }
        }




        /// <summary>
        /// Same loading steps as startImageSeekThread, but with the LZTG image names and their own
        /// handle and sim values, and it starts the LZTG seek thread. The same blank-field rule
        /// applies: one blank key code or image name aborts the whole start.
        /// </summary>
        public void startImageSeekThreadLZTG()
        {
            int deviceHeight = ControlMode.getScreenResolutionH();
            int deviceWidth = ControlMode.getScreenResolutionW();
            //获取屏幕的分辨率，将等比例缩小比分后保存
            maxWheelAreaVertical = deviceHeight - 150;
            maxWheelAreaHorizontal = deviceWidth - 150;
            minWheelArea = 150;

            if (AppPackageName == null)
            {
                Log.SystemErr("wheel smart image seek app package name = " + AppPackageName);
                return;
            }

            String matchPath =
                SmartMatchConstant.SMART_MATCH_FIND_IMAGE_SOURCE + AppPackageName;

            if (!System.IO.Directory.Exists(matchPath))
            {
                Log.SystemErr("wheel smart image seek image file not exists.");
                return;
            }

            // The cache is rebuilt, so templates from a previous start of either kind are removed.
            ElementAndMatchMap.Clear();
            foreach (SmartMatcheElement element in KeyMatches)
            {
                if (element != null)
                {
                    if (element.getKeyCode() == null || element.getKeyCode().Trim() == string.Empty)
                    {
                        return;
                    }
                    if (element.getFindImgName() == null || element.getFindImgName().Trim() == string.Empty)
                    {
                        return;
                    }
                    
                    conversionLanguage(element);

                    bigTempMat = SmartMatchPictures
                        .handleCNPathImage(matchPath + System.IO.Path.DirectorySeparatorChar + element.getFindImgName() + SmartMatchConstant.SMART_MATCH_FIND_IMAGE_SUFFIX);

                    if (bigTempMat == null)
                    {
                        Log.SystemErr(element.getFindImgName() + "wheel smart image seek small mat data is 0");
                        continue;
                    }
                    else
                    {
                        //特殊处理，图片名称是英文环境下的值
                        if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_LZTG_EN))
                        {
                            // Both LZTG zoom images use handle 8 and sim 0.8; NEARBY_LZTG uses
                            // handle 6 and sim 0.75.
                            element.setHandleVal(8);
                            element.setSim(0.8f);
                        }
                        else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_LZTG_EN))
                        {
                            element.setHandleVal(8);
                            element.setSim(0.8f);
                        }
                        else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_EN))
                        {
                            element.setHandleVal(6);
                            element.setSim(0.75f);

                        }

                        // The same key, the element object, is used as in the other start, so both
                        // loops read the same cache type.
                        ElementAndMatchMap.Add(element, bigTempMat);
                    }
                }
            }

            Log.SystemInfo("start wheel smart image seek");


            try
            {
                initWheelThread(); //开始滚轮线程
                initSmartImageSeekThreadLZTG(); //开始识图线程
            }
            catch (Exception ex)
            {
                Log.SystemErr("0.wheel smart image seek thread was error ! e=" + ex);

                initSmartImageSeekThreadLZTG(); //开始识图线程
                Log.SystemErr("1.wheel smart image seek thread restore*******");
            }
            
        }
        /// <summary>
        /// Uses the same thread name as initSmartImageSeekThread, so only one seek thread of either
        /// kind is registered at a time.
        /// </summary>
        public void initSmartImageSeekThreadLZTG()
        {
            if (m_imageSeekThread != null)
            {
                m_imageSeekThread = null;
            }
            m_imageSeekThread = new Thread(SmartImageSeekThreadStartRunLZTG);
            m_imageSeekThread.Name = "ImageSeekThread";
            m_imageSeekThread.IsBackground = true;
            m_imageSeekThread.Start();
            if (Threads.ContainsKey("ImageSeekThread"))
                Threads["ImageSeekThread"] = m_imageSeekThread;
            else
                Threads.Add("ImageSeekThread", m_imageSeekThread);
        }
        /// <summary>
        /// Same pass structure as SmartImageSeekThreadStartRun: pause wait, stop check, a size
        /// gate, a screenshot, then one element tried per pass. The regions, direction flags and
        /// point shifts here are those of the LZTG images.
        /// </summary>
        public void SmartImageSeekThreadStartRunLZTG()
        {
            Point findPoint = Point.Empty;
            try
            {
                while (true)
                {
                    if (NeedLockImageSeek)
                    {
                        imageSeekLock.WaitOne();
                    }

                    if (isStopImageSeekThread)
                    {
                        findPoint = Point.Empty;
                        stopImageSeekFlag = 1;
                        return;
                    }


                    // For non-VIP users this gate checks the device resolution: with either side
                    // under 720 the pass sleeps 5 s and tries again.
                    if (!ControlMode.getMainFrame().getWebUserHandler().isVip())
                    {
                        if (ControlMode.getScreenResolutionH() < 720 || ControlMode.getScreenResolutionW() < 720)
                        {
                            Thread.Sleep(5000);
                            continue;
                        }
                    }
                    Thread.Sleep(50);
                    #region 将设备当前画面发送到视频流，在识别线程中获取截图

                    if (ControlMode.getScreenResolutionH() <= 0 || ControlMode.getScreenResolutionW() <= 0)
                    {
                        Log.SystemErr("err: jni width | heigth <= 0");
                        return;
                    }


                    // As in the other loop, every branch after a screenshot ends the foreach, so
                    // one element is matched per pass.
                    foreach (LRUCache<SmartMatcheElement, Mat>.LRUCacheItem item in ElementAndMatchMap.LRUCacheCollections)
                    {
                        SmartMatcheElement temp = item.LRUKey;
                        if (temp == null)
                        {
                            continue;
                        }
                        Mat tempMat = item.LRUVal;
                        if (tempMat == null)
                        {
                            continue;
                        }
                        string tempCode = temp.getKeyCode();
                        Mat mat = imageSeekTool.ScreenIntToMat(ControlMode.getScreenResolutionW(), ControlMode.getScreenResolutionH());

                        if (mat == null)
                        {
                            continue;
                        }
                        int w = imageSeekTool.ScreenWidth;
                        int h = imageSeekTool.ScreenHeight;


                        //识别区域

                        changeMaxAndMinWheelArea(temp); //根据存储的类型，修改对应的值

                        // For a 1280x720 screenshot this is X 645, Y 5, width 635, height 355, the
                        // upper right quarter.
                        if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_LZTG_EN)) //变焦山海
                        {
                            bigRect.X = w / 2 + 5;
                            bigRect.Y = 5;
                            bigRect.Width = w / 2 - 5;
                            bigRect.Height = h / 2 - 5;
                            temp.setFindRect(BigRect);

                        }
                        else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_LZTG_EN)) //变焦地图山海
                        {
                            // w * 3 / 4 + 5 gives, for w = 1280, X 965 and width 315, a
                            // full-height strip along the right edge.
                            bigRect.X = w * 3 / 4 + 5;
                            bigRect.Y = 5;
                            bigRect.Width = w/4 - 5;
                            bigRect.Height = h- 5;
                            temp.setFindRect(BigRect); 

                        }
                        else if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_EN)) //附近山海
                        {
                            // Same region as the other NEARBY: for 1280x720, width 1130 and height
                            // 355 from (5, 5).
                            bigRect.X = 5;
                            bigRect.Y = 5;
                            bigRect.Width = w - 150;
                            bigRect.Height = h / 2 - 5;
                            temp.setFindRect(BigRect);

                        }


                        // Only an element with a stored result under its key code and a listed
                        // name is searched in its region; all others go to the else branch.
                        if (default(OpenCvSharp.Rect) != temp.getFindRect()
                        && StoreMatchResult.ContainsKey(tempCode)
                        && AreaCache.Contains((temp.getFindImgName())))
                        {
                            if (temp.isCycleUpdate() == false) //如果不需要重新校准
                            {
                                findPoint = Point.Empty;
                                break; //退出当前查询
                            }

                            findPoint = imageSeekTool.StartImageSeek(mat, tempMat, true, temp.getSim(),
                            SmartMatchConstant.SMART_MATCH_METHOD, false, temp.getHandleVal(), temp.getFindRect());

                            if (Point.Empty != findPoint)    //更新数据 updateMap
                            {
                                isNotWheelClick = true;
                                int pointX = findPoint.X + tempMat.Width / 2; ;
                                int pointY = findPoint.Y + tempMat.Height / 2;

                                // ZOOM_PITCH_LZTG swipes horizontally, so the wheel thread moves X
                                // instead of Y for it.
                                if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_LZTG_EN)) //变焦山海
                                {
                                    isVertical = false;
                                }
                                else
                                {
                                    isVertical = true;
                                }
                                // NEARBY_LZTG shifts the point 100 px left and 120 px down and
                                // reverses the wheel; a hit at (400, 200) with a 60x40 template
                                // becomes (330, 340).
                                if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_EN))
                                {
                                    pointX -= 100;
                                    pointY += 120;
                                    isReverseWheel = true;
                                }
                                else
                                {
                                    isReverseWheel = false;
                                }

                                PicAndPointMap.Clear();
                                //setPoint
                                latestPoint.X = pointX;
                                latestPoint.Y = pointY;


                                if (PicAndPointMap.ContainsKey(temp.getFuncPoint()))
                                    PicAndPointMap[temp.getFuncPoint()] = LatestPoint;
                                else
                                    PicAndPointMap.Add(temp.getFuncPoint(), LatestPoint);
          
                                Hashtable tempHash = null;
                                if (StoreMatchResult.ContainsKey(tempCode))
                                {
                                    tempHash = StoreMatchResult[tempCode] as Hashtable;
                                }
                                // With no stored table nothing is compared or stored, and the pass
                                // ends on the next break.
                                if (tempHash != null)
                                {
                                    Point point = (Point)tempHash[temp.getFuncPoint()];
                                    //获取第一次此设备，获取图片，然后保存其相应的位置的情况
                                    if (Point.Empty != point)
                                    {
                                        // An unchanged point is stored again under the key code
                                        // without going through doHandlerMatchResult, so AreaCache
                                        // is not updated here.
                                        if (point.X == pointX && point.Y == pointY)
                                        {
                                            //没有位移，则不转化滚轮位置
                                            if (StoreMatchResult.ContainsKey(tempCode))
                                                StoreMatchResult[tempCode] = PicAndPointMap;
                                            else
                                                StoreMatchResult.Add(tempCode, PicAndPointMap);
                                            break;
                                        }
                                    }
                                    // A moved point is stored and the image name marked through
                                    // doHandlerMatchResult.
                                    doHandlerMatchResult(temp, tempCode, picAndPointMap);

                                    break;
                                }
                            }
                            else
                            {
                                //继续用线程查找下一张图片
                                ElementAndMatchMap.Get(temp);
                                break;
                            }
                        }
                        else
                        {
                            // Direction flags are set before the first search, the same as in the
                            // update path.
                            if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_LZTG_EN)) //变焦山海
                            {
                                isVertical = false;
                            }
                            else
                            {
                                isVertical = true;
                            }
                            if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_EN))
                            {
                                isReverseWheel = true;
                            }
                            else
                            {
                                isReverseWheel = false;
                            }
                            findPoint = imageSeekTool.StartImageSeek(mat, tempMat, true, temp.getSim(),
                           SmartMatchConstant.SMART_MATCH_METHOD, false, temp.getHandleVal(), default(OpenCvSharp.Rect));

                            if (Point.Empty != findPoint)
                            {
                                
                                // A hit re-enables the wheel and replaces the single stored point.
                                isNotWheelClick = true;
                                PicAndPointMap.Clear();
                                latestPoint.X = findPoint.X + tempMat.Width / 2; //由于转化的滚轮位置不对，需要根据关键值做相应的转化
                                latestPoint.Y = findPoint.Y + tempMat.Height / 2;
                                if (temp.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_EN))
                                {
                                    // The same NEARBY_LZTG shift as the update path: 100 left and
                                    // 120 down.
                                    latestPoint.X = LatestPoint.X - 100;
                                    latestPoint.Y = LatestPoint.Y + 120;
                                }  
                                // Add follows Clear, so the key is never already present here.
                                PicAndPointMap.Add(temp.getFuncPoint(), LatestPoint);

                                //进行滚轮的转动

                                doHandlerMatchResult(temp, tempCode, picAndPointMap);

                                break;
                                

                            }
                            else
                            {
                                //继续用线程查找下一张图片
                                ElementAndMatchMap.Get(temp);

                                break;
                            }

                        }

                    }

                    // Same as the other loop: a pass without a hit disables the wheel's stored
                    // point until the next hit.
                    if (findPoint == Point.Empty)
                    {
                        isNotWheelClick = false;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("wheel smart image seek thread Exception .e=" + ex);
                findPoint = Point.Empty;
            }
        }

        /// <summary>
        /// Stores the found point table under the key code and records the image name in AreaCache,
        /// but only for the five wheel and macro-click func points. Other func points are dropped,
        /// so those elements are searched again on each pass without a region.
        /// </summary>
        private void doHandlerMatchResult(SmartMatcheElement element, String tempCode, Hashtable funcPointMap)
        {
            bool isExist = false;
            if (SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_SLIDE.Equals(element.getFuncPoint()))
            {
                isExist = true;
            }
            else if (SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_CLICK.Equals(element.getFuncPoint()))
            {
                isExist = true;
            }
            else if (SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_PRESS.Equals(element.getFuncPoint()))
            {
                isExist = true;
            }
            else if (SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_RELEASE.Equals(element.getFuncPoint()))
            {
                isExist = true;
            }
            else if (SmartMatchConstant.SMART_MATCH_FUNCPOINT_MARCO_CLICK.Equals(element.getFuncPoint()))
            {
                isExist = true;
            }

            // funcPointMap is stored by reference, not copied, so the entry changes whenever
            // PicAndPointMap is cleared or refilled.
            if (isExist)
            {
                //用于区分是点击滚轮滑动还是点击宏类型
                if (StoreMatchResult.ContainsKey(tempCode))
                    StoreMatchResult[tempCode] = funcPointMap;
                else
                    StoreMatchResult.Add(tempCode, funcPointMap);

                // The name is added once; a listed name switches that element to region search on
                // later passes.
                if (!AreaCache.Contains(element.getFindImgName()))
                    AreaCache.Add(element.getFindImgName());
            }
        }

        /// <summary>
        /// 根据常规分辨率计算对应的检测区域，以免检测图片计算量过大
        /// </summary>
        private void changeMaxAndMinWheelArea(SmartMatcheElement element)
        {
            // Sets the two flags the wheel thread reads: isNeedWheelArea turns on clamping to the
            // area bounds, and isNeedReleaseNearby lifts the touch when a bound is hit. A name
            // matching none of the branches leaves both flags as they were. The flags follow the
            // element being tried in the current pass.
            if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_EN))
            {
                //设置滚轮的轨迹范围，
                isNeedWheelArea = true;
                isNeedReleaseNearby = false;

            }
            else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_EN))
            {
                //设置滚轮的轨迹范围
                isNeedWheelArea = true;
                isNeedReleaseNearby = false;

            }
            else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_EN))
            {
                // NEARBY is the EN image that both clamps and releases; a NEARBY swipe that runs
                // past a bound lifts the finger.
                isNeedWheelArea = true;
                isNeedReleaseNearby = true;

            }
            else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX6_EN)
                || element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX9_EN))
            {
                isNeedWheelArea = false;
                isNeedReleaseNearby = false;
            }
            else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_PITCH_EN))
            {
                isNeedWheelArea = false;
                isNeedReleaseNearby = false;
            }
            else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_LZTG_EN))
            {
                // The release flag is acted on only inside the clamping branch of the wheel
                // thread, and that branch runs only while isNeedWheelArea is true.
                isNeedWheelArea = false;
                isNeedReleaseNearby = true;

            }
            else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_LZTG_EN))
            {
                isNeedWheelArea = false;
                isNeedReleaseNearby = true;

            }
            else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_EN))
            {
                isNeedWheelArea = true;
                isNeedReleaseNearby = true;

            }



        }
        /// <summary>
        /// Replaces each known CN image name with its EN constant in place, on the element itself;
        /// unmatched names stay as they are. Later code compares only against EN constants.
        /// </summary>
        private void conversionLanguage(SmartMatcheElement elements)
        {
            //如果是中文的话，去除后缀后，和中文的值的
            if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_NEARBY_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX6_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_BOX6_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BOX9_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_BOX9_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_PITCH_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_PITCH_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_NEARBY_LZTG_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_LZTG_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_ZOOM_PITCH_LZTG_EN);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_LZTG_CN))
            {
                elements.setFindImgName(SmartMatchConstant.SMART_MARCO_ZOOM_MAP_LZTG_EN);
            }


        }

        /// <summary>
        /// Returns null for a null input and otherwise returns the same Mat it was given.
        /// </summary>
        public Mat MatGrayHandle(Mat bigMat)
        {
            if (bigMat == null)
            {
                return null;
            }

            bigMat.CvtColor(ColorConversionCodes.BayerGR2GRAY, 0);

            return bigMat;
        }

        /// <summary>
        /// 定时器：如果延长时间到达，再释放加入点击操作
        /// </summary>
        private void doCheckWheelReleaseTimer()
        {
            // The previous timer is stopped before a new one is made, so only the most recent
            // turn's countdown can fire a release, once.
            if (wheelReleaseCheckTimer != null)
            {
                wheelReleaseCheckTimer.Stop();
                wheelReleaseCheckTimer = null;
            }
            // Each burst restarts a 300 ms one-shot countdown, so continuous scrolling keeps the
            // touch down and 300 ms without a burst sends END.
            wheelReleaseCheckTimer = new System.Timers.Timer(releaseTime);
            wheelReleaseCheckTimer.AutoReset = false;
            wheelReleaseCheckTimer.Enabled = true;
            wheelReleaseCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(WheelReleaseTimerRun);
            wheelReleaseCheckTimer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the wheel thread, so wheelRelease here can overlap a
        /// burst in progress.
        /// </summary>
        private void WheelReleaseTimerRun(object source, System.Timers.ElapsedEventArgs e)
        {
            wheelRelease();

        }

        /// <summary>
        /// 延迟点击，释放标签，用于适配特别结束白圈，光圈等释放
        /// </summary>
        private void doCheckWheelReleaseClickTimer()
        {
            // The previous timer is stopped before a new one is made, so only the newest timer
            // keeps firing.
            if (wheelReleaseClickCheckTimer != null)
            {
                wheelReleaseClickCheckTimer.Stop();
                wheelReleaseClickCheckTimer = null;
            }
            wheelReleaseClickCheckTimer = new System.Timers.Timer(releaseTime);
            wheelReleaseClickCheckTimer.Enabled = true;
            wheelReleaseClickCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(CheckWheelReleaseClickTimerRun);
            wheelReleaseClickCheckTimer.Start();
        }

        /// <summary>
        /// Each tick allows the next wheel-click long press and turns off reverse direction;
        /// reverse is set again by the seek thread's next hit.
        /// </summary>
        private void CheckWheelReleaseClickTimerRun(object source, System.Timers.ElapsedEventArgs e)
        {
            isStartClick = true;
            isReverseWheel = false;
        }

        /// <summary>
        /// 如果点击标签，则滚轮的位置需要释放，如果重新点击，则需要重新将标签释放掉
        /// </summary>
        private void wheelRelease()
        {
            //释放掉当前的标签或滚轮操作
            ConcurrentBag<XYPoint> sendPointsList = new ConcurrentBag<XYPoint>();
            // END is sent at the current wheelPoint, which lifts the touch where the swipe
            // stopped.
            sendPointsList.Add(new XYPoint((int)EventType.END, wheelPoint.X, wheelPoint.Y, 0));

            // The wheel key's pending list is replaced with this single END point, then sent.
            if (ControlMode.getSendPoints().ContainsKey(ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_WHEEL)))
                ControlMode.getSendPoints()[ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_WHEEL)] = sendPointsList;
            else
                Constants.addDataToTable(ControlMode.getSendPoints(), ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_WHEEL), sendPointsList);

            ControlMode.doSendCoordinates();

            // The wheel key is removed from the send table and its key-number mapping, so the next
            // BEGIN is sent under a fresh key number.
            Constants.RemoveKeyFromConcurrentDictionary(ControlMode.getSendPoints(), ControlMode.getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_WHEEL));
            ControlMode.removeKeyNumMapsByCode(GameHotkeyConstant.VIRTUAL_CODE_WHEEL);

            // BEGIN makes the next burst put a new touch down before moving.
            wheelEventType = (int)EventType.BEGIN;

            // Indexing a Hashtable with a missing key gives null, so without a stored wheel result
            // wheelPoint is left where the swipe ended.
            if (StoreMatchResult[SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL] != null)
            {
                Hashtable wheelHash = null;
                if (StoreMatchResult != null)
                {
                    wheelHash = StoreMatchResult[SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL] as Hashtable;
                    if (wheelHash != null)
                    {
                        // The anchor is stored as one Point, as startWheel reads it.
                        object anchor = wheelHash[SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_SLIDE];
                        if (anchor != null)
                        {
                            Point point = (Point)anchor;
                            if (Point.Empty != point)
                            {
                                // wheelPoint goes back to the stored anchor scaled to the device,
                                // so the next swipe starts from the marker again.
                                wheelInitPoint = switchToMobileLoc(imageSeekTool.ScreenWidth, imageSeekTool.ScreenHeight, point);
                                wheelPoint.X = wheelInitPoint.X;
                                wheelPoint.Y = wheelInitPoint.Y;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the old reference without stopping that thread, starts a background wheel thread,
        /// and records it under "WheelThread" so doClearAndStopOrInit can find it.
        /// </summary>
        private void initWheelThread()
        {
            if (m_wheelThread != null)
            {
                m_wheelThread = null;
            }
            m_wheelThread = new Thread(WheelThreadRun);
            m_wheelThread.Name = "WheelThread";
            m_wheelThread.IsBackground = true;
            m_wheelThread.Start();
            if (Threads.ContainsKey("WheelThread"))
                Threads["WheelThread"] = m_wheelThread;
            else
                Threads.Add("WheelThread", m_wheelThread);
        }

        /// <summary>
        /// 滚轮滚动的线程
        /// </summary>
        private void WheelThreadRun()
        {
            // Each loop waits for one signal, plays one burst of touch moves, then restarts the
            // release timer. It exits when isStopWheelThread is set, or ends for good on any
            // exception.
            try
            {
                while (true)
                {

                    // One Set from startWheel or from doClearAndStopOrInit releases exactly one
                    // loop, since the event is auto-reset.
                    wheelLock.WaitOne();

                    // The stop check follows the wait, which is why doClearAndStopOrInit sets
                    // wheelLock after raising the flag.
                    if (isStopWheelThread)
                    {
                        stopWheelFlag = 1;
                        return;
                    }

                    // tempType holds BEGIN only for the touch-down point; all later points in the
                    // burst use MOVE.
                    int tempType = wheelEventType;

                    // isVertical is set by the seek thread; only ZOOM_PITCH_LZTG sets it false,
                    // which moves X instead of Y.
                    if (isVertical)
                    {
                        #region 垂直滑动
                        // On touch-down, four 5 px moves follow, each with a delay of 5, in the
                        // burst direction; from Y 500 going UP they reach 505, 510, 515, 520.
                        if (wheelEventType == (int)EventType.BEGIN)
                        {
                            sendMouseEventToMobile(new XYPoint(tempType, wheelPoint.X, wheelPoint.Y, 0));
                            wheelEventType = (int)EventType.MOVE; //如果已经初始化点击，则开始滑动，不进入此判断
                            tempType = wheelEventType;
                            for (int i = 0; i <= 3; i++)
                            {
                                int tempY = wheelPoint.Y;
                                if (curWheelStatus == SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_UP)
                                {
                                    tempY += 5;
                                }
                                else
                                {
                                    tempY -= 5;
                                }
                                wheelPoint.Y = tempY;
                                //第一次进行移动时，根据移动距离

                                sendMouseEventToMobile(new XYPoint(tempType, wheelPoint.X, wheelPoint.Y, 5));

                            }

                            
                        }

                        // The step is wheelPix x 1080 / 6, truncated. With wheelPix 0.5 each of
                        // the four steps is 90 px, so a burst going UP from Y 520 sends 610, 700,
                        // 790, 880.
                        int h = 1080;
                        double val = wheelPix * h / 6d;
                        int verticalOffset = (int)val;

                        for (int i = 0; i <= 3; i++)
                        {
                            int tempY = wheelPoint.Y;
                            if (curWheelStatus == SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_UP)
                            {
                                tempY += verticalOffset;
                            }
                            else
                            {
                                tempY -= verticalOffset;
                            }
                            // Clamping applies only to images with isNeedWheelArea. The step that
                            // would cross minWheelArea or maxWheelAreaVertical is not sent, and
                            // the rest of the burst is skipped.
                            if (isNeedWheelArea)
                            {
                                //判断此设备的滚轮范围值是否在监听范围内，如果已经到达初始值，则不再进行滚轮移动
                                if (tempY < minWheelArea)
                                {
                                    tempY = minWheelArea;
                                    // With the release flag set, the touch is lifted at the last
                                    // sent point and wheelPoint returns to the anchor; the release
                                    // timer started after the burst still runs.
                                    if (isNeedReleaseNearby) //如果发现超过限制，此位置为附近位置，则点击释放
                                    {
                                        wheelRelease();
                                    }
                                    break;
                                }
                                else if (tempY > maxWheelAreaVertical)
                                {
                                    tempY = maxWheelAreaVertical;
                                    if (isNeedReleaseNearby) //如果发现超过限制，此位置为附近位置，则点击释放
                                    {
                                        wheelRelease();
                                    }
                                    break;
                                }
                            }
                            // MOVE points in the main steps carry no delay, so the four steps are
                            // sent back to back.
                            wheelPoint.Y = tempY;
                            sendMouseEventToMobile(new XYPoint(tempType, wheelPoint.X, wheelPoint.Y, 0));

                        }
                        #endregion
                    }
                    else
                    {
                        #region 变焦上，发生平移
                        // The horizontal branch mirrors the vertical one on X: touch down, then
                        // four 5 px moves.
                        if (wheelEventType == (int)EventType.BEGIN)
                        {
                            sendMouseEventToMobile(new XYPoint(tempType, wheelPoint.X, wheelPoint.Y, 0));
                            wheelEventType = (int)EventType.MOVE; //如果已经初始化点击，则开始滑动，不进入此判断
                            tempType = wheelEventType;
                            for (int i = 0; i <= 3; i++)
                            {
                                int tempX = wheelPoint.X;
                                if (curWheelStatus == SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_UP)
                                {
                                    tempX += 5;
                                }
                                else
                                {
                                    tempX -= 5;
                                }
                                wheelPoint.X = tempX;
                                //第一次进行移动时，根据移动距离
                                sendMouseEventToMobile(new XYPoint(tempType, wheelPoint.X, wheelPoint.Y, 5));

                            }


                        }

                        // The step size is computed the same way as the vertical one, wheelPix x
                        // 1080 / 6, so both directions move the same distance.
                        int w = 1080;
                        double val = wheelPix * w / 6d;
                        int verticalOffset = (int)val;

                        for (int i = 0; i <= 3; i++)
                        {
                            int tempX = wheelPoint.X;
                            if (curWheelStatus == SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_UP)
                            {
                                tempX += verticalOffset;
                            }
                            else
                            {
                                tempX -= verticalOffset;
                            }

                            // Horizontal clamping uses minWheelArea and maxWheelAreaHorizontal,
                            // the device width minus 150.
                            if (isNeedWheelArea)
                            {

                                //判断此设备的滚轮范围值是否在监听范围内，如果已经到达初始值，则不再进行滚轮移动
                                if (tempX < minWheelArea)
                                {
                                    tempX = minWheelArea;
                                    if (isNeedReleaseNearby) //如果发现超过限制，此位置为附近位置，则点击释放
                                    {
                                        wheelRelease();
                                    }
                                    break;
                                }
                                else if (tempX > maxWheelAreaHorizontal)
                                {
                                    tempX = maxWheelAreaHorizontal;
                                    if (isNeedReleaseNearby) //如果发现超过限制，此位置为附近位置，则点击释放
                                    {
                                        wheelRelease();
                                    }
                                    break;
                                }
                            }

                            wheelPoint.X = tempX;
                            sendMouseEventToMobile(new XYPoint(tempType, wheelPoint.X, wheelPoint.Y, 0));

                        }
                        #endregion
                    }




                    // Runs after every burst, including one ended early by a bound, and restarts
                    // the 300 ms countdown to END.
                    doCheckWheelReleaseTimer(); //doCheckWheelRelease
                }

            }
            catch (Exception ex)
            {
                Log.SystemErr("init Wheel Thread err:" + ex);
            }
        }


        /// <summary>
        /// 发送滚轮坐标到移动端
        /// </summary>
        private void sendMouseEventToMobile(XYPoint point)
        {
            // Each call replaces the wheel key's pending list with one point before sending, so
            // points go out one at a time, in order.
            ConcurrentBag<XYPoint> sendPointsList = new ConcurrentBag<XYPoint>();
            sendPointsList.Add(point);

            if (ControlMode.getSendPoints().ContainsKey(ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_WHEEL)))
                ControlMode.getSendPoints()[ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_WHEEL)] = sendPointsList;
            else
                Constants.addDataToTable(ControlMode.getSendPoints(), ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_WHEEL), sendPointsList);

            ControlMode.doSendCoordinates();
            // Thread.Sleep takes milliseconds, so the point's Delay of 5 paces the touch-down
            // moves and 0 does not wait.
            Thread.Sleep(point.Delay);
        }

        /// <summary>
        /// 开始滚轮操作
        /// </summary>
        /// <param name="status">滚轮方向</param>
        private bool startWheel(int status)
        {
            // Returns true only when a swipe burst was signalled or a long press was sent. Other
            // paths may still restart the click timer and return false. Key mapping must be
            // enabled, and the device's shorter side must be at least 720.
            if (ControlMode.getKeyEnabled())
            {
                int deviceWidth = ControlMode.getScreenResolutionW();
                int deviceHeight = ControlMode.getScreenResolutionH();
                int mindeviceSize = deviceWidth;
                if (deviceWidth > deviceHeight)
                {
                    mindeviceSize = deviceHeight;
                }

                // The shorter device side is compared: a 1600x720 device passes and a 1280x600 one
                // does not.
                if (mindeviceSize >= 720)
                {
                    //仅仅滚轮按下去才点击
                    if (isNotWheelClick && StoreMatchResult != null
                        && StoreMatchResult.ContainsKey(SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL))
                    {
                        Hashtable tempHash = null;
                        if (StoreMatchResult != null)
                        {
                            tempHash = StoreMatchResult[SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL] as Hashtable;

                            if (tempHash != null && tempHash.Count > 0)//Key 滚轮操作，即移动位置
                            {
                                //滚轮移动位置
                                if (tempHash.ContainsKey(SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_SLIDE))
                                {
                                    Point mousePoint = (Point)tempHash[SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_SLIDE];

                                    if (Point.Empty != mousePoint)
                                    {
                                        // While isWheelInRelease is true, nothing is signalled and
                                        // no timer is restarted.
                                        if (isWheelInRelease)
                                            return false;

                                        isStartClick = true;

                                        // 增加是否反向
                                        if (isReverseWheel)
                                        {
                                            // Reverse swaps the direction: with isReverseWheel
                                            // set, wheel up moves the wheel thread as WHEEL_DOWN
                                            // does.
                                            if (status == SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_UP)
                                            {
                                                curWheelStatus = SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_DOWN;
                                            }
                                            else
                                            {
                                                curWheelStatus = SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_UP;
                                            }
                                        }
                                        else
                                        {
                                            curWheelStatus = status;
                                        }
                                        

                                        //转化为移动端坐标
                                        if (wheelEventType == (int)EventType.BEGIN)
                                        {
                                            // Only when no touch is down is wheelPoint moved to
                                            // the stored anchor; during a held swipe it keeps
                                            // moving from where the last burst ended.
                                            wheelInitPoint = switchToMobileLoc(imageSeekTool.ScreenWidth, imageSeekTool.ScreenHeight, mousePoint);
                                            wheelPoint.X = wheelInitPoint.X;
                                            wheelPoint.Y = wheelInitPoint.Y;
                                        }
                                        // This Set lets the wheel thread run one burst; several
                                        // calls before it wakes still give a single burst, since
                                        // the event is auto-reset.
                                        wheelLock.Set();

                                        return true;
                                    }
                                }
                                else if (tempHash.ContainsKey(SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_CLICK))
                                {
                                    // The click entry is used only when the stored table has no
                                    // SLIDE entry.
                                    Point clickPoint = (Point)tempHash[SmartMatchConstant.SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_CLICK];
                                    
  
                                    // isStartClick allows one long press until the click timer
                                    // sets it again, so repeated wheel events inside 300 ms press
                                    // once.
                                    if (Point.Empty != clickPoint && isStartClick)
                                    {

                                        //转化为移动端坐标
                                        Point mobileLoc = switchToMobileLoc(imageSeekTool.ScreenWidth, imageSeekTool.ScreenHeight, clickPoint);
                                        //发送释放信息，修改为长按
                                        ControlMode.macroLongPress(mobileLoc.X, mobileLoc.Y, 100, GameHotkeyConstant.VIRTUAL_CODE_WHEEL);
                                        // Returning here skips the click timer restart; the
                                        // already running click timer sets isStartClick back.
                                        isStartClick = false;
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a stored wheel table only the direction is recorded, and the
                            // call falls through to the timer and returns false.
                            if (isWheelInRelease)
                            {
                                return false;
                            }
                            curWheelStatus = status;
                        }
                    }
                    // Reached when none of the stored points was used; restarting the click timer
                    // brings back isStartClick and clears reverse after 300 ms.
                    doCheckWheelReleaseClickTimer(); //如果没有找到特征点，则对执行操作进行
                }

            }
            // False tells the caller that nothing was sent to the device.
            return false;
        }

        /// <summary>
        /// 播放新的宏
        /// </summary>
        /// <param name="keyCode"></param>
        public bool sendSmartClickKey(String keyCode)
        {
            // Taps the stored MARCO_CLICK point for keyCode as a macro click, for VIP users only.
            // It returns true only when a non-empty point was found and sent; any exception is
            // logged and gives false.
            try
            {
                // Non-VIP users get only a log line, and the stored points are not read.
                if (ControlMode.getMainFrame().getWebUserHandler().isVip())
                {
                    if (StoreMatchResult.ContainsKey(keyCode))
                    {
                        Hashtable tempHash = StoreMatchResult[keyCode] as Hashtable;
                        if (tempHash != null)
                        {
                            Object obj = tempHash[SmartMatchConstant.SMART_MATCH_FUNCPOINT_MARCO_CLICK.ToString()];

                            // The icon's point is stored as one Point. If none is stored, this
                            // line throws; the catch below logs it and the method returns false.
                            Point point = (Point)obj;
                            if (Point.Empty != point)
                            {
                                // The stored point is in screenshot coordinates and is scaled to
                                // the device before the tap.
                                Point mobileLoc = switchToMobileLoc(imageSeekTool.ScreenWidth, imageSeekTool.ScreenHeight, point);

                                ControlMode.macroClickPoint(mobileLoc.X, mobileLoc.Y, keyCode);
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // The same log text is used whether or not a point is stored, since this
                    // branch is about VIP status only.
                    Log.SystemInfo("not find click point");
                }
                

            }
            catch (Exception ex)
            {
                Log.SystemErr("send smart click key. Exception e = "+ ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Scales a screenshot point to device coordinates: device size x point / image size,
        /// rounded to three decimals and then truncated by the int cast. With a 2400-wide device, a
        /// 1280-wide image and X 333, 799200 / 1280 is 624.375, giving 624. An imageW or imageH of
        /// zero makes the decimal division throw.
        /// </summary>
        public Point switchToMobileLoc(int imageW, int imageH, Point poi)
        {
            int deviceHeight = ControlMode.getScreenResolutionH();
            int deviceWidth = ControlMode.getScreenResolutionW();
            int pointX = poi.X;
            int pointY = poi.Y;

            //还原到实际的屏幕坐标
            pointX = (int)Math.Round(Math.Round((decimal)deviceWidth * poi.X) / imageW, 3);
            pointY = (int)Math.Round(Math.Round((decimal)deviceHeight * poi.Y) / imageH, 3);

            return new Point(pointX, pointY);
        }

        /// <summary>
        /// Entry point for a wheel-up event; true means a swipe burst or click was sent.
        /// </summary>
        public bool doWheelUp()
        {
            return startWheel(SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_UP);
        }

        /// <summary>
        /// Entry point for a wheel-down event; with reverse on, it moves the way wheel-up normally
        /// does.
        /// </summary>
        public bool doWheelDown()
        {
            return startWheel(SmartMatchConstant.SMART_MATCH_FUNCPOINT_WHEEL_DOWN);
        }

        /// <summary>
        /// Read-only; set only by the constructor, so every method here uses the same control mode.
        /// </summary>
        public GameControlMode ControlMode
        {
            get { return controlMode; }
        }

        /// <summary>
        /// Created empty on first read, so callers may add elements before any start.
        /// </summary>
        public List<SmartMatcheElement> KeyMatches
        {
            get
            {
                if (keyMatches==null)
                {
                    keyMatches = new List<SmartMatcheElement>();
                }
                return keyMatches;
            }
        }

        public List<string> AreaCache
        {
            get
            {
                if (m_AreaCache==null)
                {
                    m_AreaCache = new List<string>();
                }
                return m_AreaCache;
            }
        }

        /// <summary>
        /// Created on first read, so the seek and wheel code can index it without a null check.
        /// </summary>
        public Hashtable StoreMatchResult
        {
            get
            {
                if (storeMatchResult == null)
                {
                    storeMatchResult = new Hashtable();
                }
                return storeMatchResult;
            }
        }

        /// <summary>
        /// Created on first read; the init methods add threads by name, and doClearAndStopOrInit
        /// clears it.
        /// </summary>
        public Hashtable Threads
        {
            get
            {
                if (threads == null)
                {
                    threads = new Hashtable();
                }
                return threads;
            }
        }      

        /// <summary>
        /// Created on first read with the argument 16 and shared by both start methods.
        /// </summary>
        public LRUCache<SmartMatcheElement, Mat> ElementAndMatchMap
        {
            get
            {
                if (elementAndMatchMap == null)
                {
                    // The same cache object lives until clearAll; the start methods only empty and
                    // refill it.
                    elementAndMatchMap = new LRUCache<SmartMatcheElement, Mat>(16);
                }
                return elementAndMatchMap;
            }
        }

        public String AppPackageName
        {
            get { return appPackageName; }
            set { appPackageName = value; }
        }

        public OpenCvSharp.Rect BigRect
        {
            get { return bigRect; }
            set { bigRect = value; }
        }

        /// <summary>
        /// Point is a struct, so the getter returns a copy; the seek loops write latestPoint's
        /// fields directly.
        /// </summary>
        public Point LatestPoint
        {
            get { return latestPoint; }
            set { latestPoint = value; }
        }

        /// <summary>
        /// Created on first read; the seek loops clear and refill this one table, which
        /// StoreMatchResult also refers to.
        /// </summary>
        public Hashtable PicAndPointMap
        {
            get
            {
                if (picAndPointMap == null)
                {
                    picAndPointMap = new Hashtable();
                }
                return picAndPointMap;
            }
            // A new table assigned here is not seen by entries already stored in StoreMatchResult.
            set { picAndPointMap = value; }
        }

        /// <summary>
        /// Created empty on first read and released by clearAll, after which the next read makes a
        /// new one.
        /// </summary>
        public Mat GrayTempMat
        {
            get
            {
                if (grayTempMat == null)
                {
                    grayTempMat = new Mat();
                }
                return grayTempMat;
            }
            set { grayTempMat = value; }
        }

        /// <summary>
        /// Changed through pauseImageSeekThread and read by the seek loops at the start of each
        /// pass.
        /// </summary>
        public Boolean NeedLockImageSeek
        {
            get { return isNeedLockImageSeek; }
            set { isNeedLockImageSeek = value; }
        }
    }
}
