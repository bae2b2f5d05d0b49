/*
 * Finds item icons on a captured game screen by template matching and taps the key bound to each
 * icon that is found; it also downloads per-app key scripts and icon images from a server.
 * MacroSmartImageSeek is filled through initSmartMatcheElement, loads icon templates in
 * initMacroImageSeek, and runs a search-and-click pass in startImageSeek; clearAll empties its
 * tables so the cycle can start again. SmartKeyAndMaterialDownload sends the local script version
 * on a background thread. If the server answers with new content, it writes images and the key
 * file into the app's folder, then asks the control macro to re-initialise the smart keys and
 * images. ImageExtensions supplies the HTTP image fetch used for those downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using OpenCvSharp;


using System.Windows.Forms;
using System.Drawing;

using EvlaZo.Common;




using System.Net;
using Newtonsoft.Json;
using EvlaZo.Statistics;
using EvlaZo.Statistics.Model;
using Newtonsoft.Json.Linq;
using System.Drawing.Drawing2D;
using EvlaZo.GameHotKey.Control;
using EvlaZo.Http.Client;

namespace EvlaZo.GameHotKey.Smartkeys
{
    /// <summary>
    /// Holds one template Mat per registered icon and, on each pass, captures the screen, searches
    /// a screen region picked from the icon's name, and clicks the centre of every hit through the
    /// control mode. Setup order matters: initSmartMatcheElement for each icon, then
    /// initMacroImageSeek, then startImageSeek.
    /// </summary>
    public class MacroSmartImageSeek
    {

        private String appPackageName = null;
        private EvlaZo.GameHotKey.Control.GameControlMode controlMode;
        /// <summary>
        /// Template most recently loaded by initMacroImageSeek; the same Mat is also stored as a
        /// value in elementAndMatchMap.
        /// </summary>
        private Mat bigTempMat = null;
        /// <summary>
        /// Search region written by calculationRect and read back right away by the seek methods; a
        /// default Rect means no region is given to the matcher.
        /// </summary>
        private OpenCvSharp.Rect bigRect = default(Rect);
        /// <summary>
        /// Shared output buffer for BufImg2Mat; the seek loops release it after every match
        /// attempt.
        /// </summary>
        private Mat grayTempMat = null;
        private System.Drawing.Point latestPoint = System.Drawing.Point.Empty;
        /// <summary>
        /// Icon name to SmartMatcheElement; a later registration of the same name replaces the
        /// element.
        /// </summary>
        private Hashtable keyMatches;
        /// <summary>
        /// SmartMatcheElement to its loaded template Mat; the seek loops iterate this table.
        /// </summary>
        private Hashtable elementAndMatchMap;
        /// <summary>
        /// Names of the icons whose templates loaded; startImageSeek checks it to decide on an
        /// extra retry.
        /// </summary>
        private List<string> imageName;
        /// <summary>
        /// Icon name to key; unlike keyMatches, the first key registered for a name is kept.
        /// </summary>
        private Hashtable imageNameAndKeyList;
        private Hashtable picAndPointMap = null;
        private System.Drawing.Bitmap findImage = null;
        private SmartMatchPictures imageSeekTool = null;
        //构造函数
        public MacroSmartImageSeek(EvlaZo.GameHotKey.Control.GameControlMode controlMode)
        {
            this.controlMode = controlMode;
        }
        //混淆Tag-智能匹配
        public SmartMatchPictures ImageSeekTool
        {
            // Created on first use and only when a control mode was given; otherwise this returns
            // null, and the seek methods would then fail inside their try blocks.
            get
            {
                if (imageSeekTool == null && controlMode != null)
                {
                    imageSeekTool = new SmartMatchPictures(controlMode);
                }
                return imageSeekTool;
            }
        }
        /// <summary>
        /// Registers an icon name with its key. A duplicate name leaves ImageNameAndKeyList
        /// unchanged but replaces the element in KeyMatches, so the two tables can hold different
        /// keys for the same name.
        /// </summary>
        public void initSmartMatcheElement(String findImgName, String keyPress)
        {
            if (!ImageNameAndKeyList.ContainsKey(findImgName))
            {
                ImageNameAndKeyList.Add(findImgName, keyPress);
            }
            if (KeyMatches.ContainsKey(findImgName))
            {
                KeyMatches[findImgName] = new SmartMatcheElement(findImgName, keyPress);
                return;
            }
            KeyMatches.Add(findImgName, new SmartMatcheElement(findImgName, keyPress));
        }
        //初始化智能取物的所有小图像
        public void initMacroImageSeek()
        {

            // Templates live in a folder named after the current app's package under the image
            // source root; if that folder is missing, nothing is loaded.
            String basePath = SmartMatchConstant.SMART_MATCH_FIND_IMAGE_SOURCE + controlMode.getCurrentAppObject().getPackName();
            if (!System.IO.Directory.Exists(basePath))
            {
                Log.SystemErr("macro image seek image not exists.");
                return;
            }

            // Hashtable order is unspecified, so which elements load before an early return below
            // is not fixed.
            foreach (SmartMatcheElement element in KeyMatches.Values)
            {
                if (element != null)
                {
                    // A return rather than continue: the first element with a blank key or name
                    // stops loading for all remaining elements.
                    if (element.getKeyCode() == null || element.getKeyCode().Trim() == string.Empty)
                        return;
                    if (element.getFindImgName() == null || element.getFindImgName().Trim() == string.Empty)
                        return;

                    // Names are mapped from their CN form to the EN constant before the path is
                    // built, so the files on disk and the later comparisons use the EN names.
                    conversionLanguage(element);
                    // Path is folder + separator + name + the image suffix constant.
                    bigTempMat = SmartMatchPictures.handleCNPathImage(basePath + System.IO.Path.DirectorySeparatorChar + element.getFindImgName() + SmartMatchConstant.SMART_MATCH_FIND_IMAGE_SUFFIX);

                    // A template that fails to load also ends the whole loop, not just this
                    // element.
                    if (bigTempMat == null)
                    {
                        Log.SystemErr("image name:" + element.getFindImgName() + " ==> macro smart image seek init small mat error.");
                        return;
                    }

                    // Every element gets handle value 8. Only battery (0.9), expand (0.8) and
                    // burning bottle (0.8) get an explicit similarity; the others keep whatever
                    // the element already held.
                    element.setHandleVal(8);
                    if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BATTERY_EN))
                    {
                        element.setSim(0.9f);
                    }
                    else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_EXPAND_EN))
                    {
                        element.setSim(0.8f);
                    }
                    else if (element.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BURNINGBOTTLE_EN))
                    {
                        element.setSim(0.8f);
                    }
                    // Also stores the computed region on the element through setFindRect.
                    calculationRect(element);
                    ImageName.Add(element.getFindImgName());
                    // Hashtable.Add throws on a key already present, so running this again on
                    // elements already in the map throws; clearAll empties the map.
                    ElementAndMatchMap.Add(element, bigTempMat);
                }
            }
        }

        //开始图像查找
        public void startImageSeek()
        {
            try
            {
                // Screens below 720 in either width or height are rejected before any capture.
                if (this.ControlMode.getScreenResolutionH() < 720 || this.ControlMode.getScreenResolutionW() < 720)
                {
                    Log.SystemErr("smart start : can not support this w & h:" + this.ControlMode.getScreenResolutionW() + " * " + this.ControlMode.getScreenResolutionH());
                    return;
                }
                // The main item pass runs first. Only when it clicks nothing is the expand pass
                // tried, and after a successful expand click the main pass runs once more.
                bool state = this.targetImageSeek();
                if (!state)
                {
                    bool expendState = this.expandImageSeek();
                    if (expendState)
                    {
                        // The 300 ms wait gives the screen time to change after the expand click
                        // before the next capture.
                        Thread.Sleep(300);
                        if (!this.targetImageSeek())
                        {
                            Log.SystemInfo("seek end : target image seek failed!");
                        }
                        else
                        {
                            // This tests which icons are registered, not which were found. When
                            // any of the seven lower-left items is registered, a third pass runs
                            // 250 ms later.
                            if (this.ImageName.Contains(SmartMatchConstant.SMART_MARCO_DRINK_EN) || this.ImageName.Contains(SmartMatchConstant.SMART_MARCO_PAINKILLER_EN) || this.ImageName.Contains(SmartMatchConstant.SMART_MARCO_ADRENALINE_EN) || this.ImageName.Contains(SmartMatchConstant.SMART_MARCO_FIRSTAIDLIT_EN) || this.ImageName.Contains(SmartMatchConstant.SMART_MARCO_BANDAGE_EN) || this.ImageName.Contains(SmartMatchConstant.SMART_MARCO_FIRSTAIDBOX_EN) || this.ImageName.Contains(SmartMatchConstant.SMART_MARCO_BATTERY_EN))
                            {
                                Thread.Sleep(250);
                                this.targetImageSeek();
                            }
                        }

                    }
                    else
                    {
                        Log.SystemInfo("seek start : expand seek failed...");
                    }
                }
            }
            catch (Exception e) { }
        }

        /** 清空 */
        public void clearAll()
        {
            // Tables are emptied and set to null; their lazy getters create fresh ones on next
            // use.
            if (this.keyMatches != null && this.keyMatches.ToString() != string.Empty)
            {
                this.keyMatches.Clear();
                this.keyMatches = null;
            }
            if (this.elementAndMatchMap != null && this.elementAndMatchMap.ToString() != string.Empty)
            {
                this.elementAndMatchMap.Clear();
                this.elementAndMatchMap = null;
            }
            if (this.findImage != null)
            {
                this.findImage = null;
            }
            // Release frees the native pixel data held by the shared gray buffer.
            if (this.grayTempMat != null) { this.grayTempMat.Release(); this.grayTempMat = null; }
            if (this.imageName != null && this.imageName.ToString() != string.Empty)
            {
                this.imageName.Clear();
                this.imageName = null;
            }
            // Frees the matcher's Mats but keeps the instance, so ImageSeekTool reuses it after a
            // reset.
            if (this.imageSeekTool != null) { this.imageSeekTool.ReleaseAndClearMat(); }
            // Only the last-loaded template is released here; the others were referenced from
            // elementAndMatchMap, which was cleared above.
            if (this.bigTempMat != null) { this.bigTempMat.Release(); this.bigTempMat = null; }
            if (this.imageNameAndKeyList != null && this.imageNameAndKeyList.ToString() != string.Empty)
            {
                this.imageNameAndKeyList.Clear();
                this.imageNameAndKeyList = null;
            }
            this.BigRect = default(Rect);
        }
        //查找图片-常规物品
        public Boolean targetImageSeek()
        {
            /** 找到屏幕上匹配的图片, 并触发相应的点击动作 */
            Boolean state = false;
            System.Drawing.Point matchPoint = System.Drawing.Point.Empty;

            try
            {
                // Every element is tried in one pass, so several clicks can happen. The result is
                // true if at least one hit was clicked.
                foreach (DictionaryEntry entiy in this.ElementAndMatchMap)
                {
                    if (entiy.Key == null || !(entiy.Key is SmartMatcheElement)) { continue; }
                    else
                    {
                        SmartMatcheElement elements = entiy.Key as SmartMatcheElement; if (entiy.Value == null && !(entiy.Value is SmartMatcheElement)) { continue; }
                        OpenCvSharp.Mat small = entiy.Value as OpenCvSharp.Mat; String key = elements.getKeyCode();
                        // The expand icon is handled only by expandImageSeek.
                        if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_EXPAND_EN)) { continue; }
                        // The screen is captured again for each element, so each search sees the
                        // state left by earlier clicks.
                        OpenCvSharp.Mat findMat = this.ImageSeekTool.ScreenIntToMat(this.ControlMode.getScreenResolutionW(), this.ControlMode.getScreenResolutionH());
                        if (findMat == null) { continue; }
                        // calculationRect rewrites BigRect for this element; findRect stays
                        // default for elements outside the two region groups.
                        findImage = null; calculationRect(elements); OpenCvSharp.Rect findRect = default(Rect);
                        if (default(Rect) != this.BigRect) { findRect = this.BigRect; }
                        // Threshold and handle value come from the element. After each search the
                        // shared gray buffer is released, whether or not there was a hit.
                        matchPoint = this.ImageSeekTool.StartImageSeek(findMat, small, true, elements.getSim(), SmartMatchConstant.SMART_MATCH_METHOD, false, elements.getHandleVal(), findRect); this.GrayTempMat.Release();
                        if (System.Drawing.Point.Empty != matchPoint)
                        {
                            // The match point is the template's top-left; adding half the template
                            // size gives its centre. A hit at (400, 500) with a 60x40 template is
                            // clicked at (430, 520) in image coordinates.
                            int matchCenterX = matchPoint.X + small.Width / 2; int matchCenterY = matchPoint.Y + small.Height / 2;
                            // Rescales from the captured image's size to the control mode's screen
                            // resolution.
                            OpenCvSharp.Point phonePoint = this.switchToMobileLoc(this.ImageSeekTool.ScreenWidth, this.ImageSeekTool.ScreenHeight, matchCenterX, matchCenterY);
                            // The key code plus the separator constant is passed along with the
                            // point.
                            this.ControlMode.macroClickPoint(phonePoint.X, phonePoint.Y, key + GameHotkeyConstant.SEPARATOR);
                            state = true;
                        }
                    }
                }
            }
            catch (Exception e)

            {
                // An exception aborts the rest of the pass and returns false, even if a click was
                // already sent earlier in this pass.
                Log.SystemErr("targetImageSeek Exception .e=" + e);
                matchPoint = System.Drawing.Point.Empty; state = false;
            }
            return state;
        }
        //查找图片-扩展栏物品
        public Boolean expandImageSeek()
        {
            Boolean state = false;
            System.Drawing.Point matchPoint = System.Drawing.Point.Empty;
            try
            {
                foreach (DictionaryEntry entiy in this.ElementAndMatchMap)
                {
                    if (entiy.Key == null || !(entiy.Key is SmartMatcheElement)) { continue; }
                    else
                    {
                        SmartMatcheElement elements = entiy.Key as SmartMatcheElement; if (entiy.Value == null && !(entiy.Value is SmartMatcheElement)) { continue; }
                        OpenCvSharp.Mat small = entiy.Value as OpenCvSharp.Mat; String key = elements.getKeyCode();
                        // The twelve item names are skipped, so this pass searches only the
                        // remaining registered icons, such as expand. Those get a default region
                        // from calculationRect.
                        if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_DRINK_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_PAINKILLER_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ADRENALINE_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_GRENADE_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_SMOKEBOMB_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BURNINGBOTTLE_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FIRSTAIDLIT_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BANDAGE_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FIRSTAIDBOX_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FLASHBOMB_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_SAUCEPAN_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BATTERY_EN))
                        {

                            continue;
                        }

                        OpenCvSharp.Mat findMat = this.ImageSeekTool.ScreenIntToMat(this.ControlMode.getScreenResolutionW(), this.ControlMode.getScreenResolutionH());
                        if (findMat == null) { continue; }
                        findImage = null; calculationRect(elements);


                        // calculationRect runs first so the area searched is this element's own
                        // region, not the BigRect an earlier item left behind.
                        OpenCvSharp.Rect findRect = default(Rect);
                        if (default(Rect) != this.BigRect) { findRect = this.BigRect; }
                        matchPoint = this.ImageSeekTool.StartImageSeek(findMat, small, true, elements.getSim(), SmartMatchConstant.SMART_MATCH_METHOD, false, elements.getHandleVal(), findRect); this.GrayTempMat.Release();
                        if (System.Drawing.Point.Empty != matchPoint)
                        {

                            // Same centre calculation as targetImageSeek: top-left plus half the
                            // template size.
                            int matchCenterX = matchPoint.X + small.Width / 2; int matchCenterY = matchPoint.Y + small.Height / 2;
                            OpenCvSharp.Point phonePoint = this.switchToMobileLoc(this.ImageSeekTool.ScreenWidth, this.ImageSeekTool.ScreenHeight, matchCenterX, matchCenterY);
                            this.ControlMode.macroClickPoint(phonePoint.X, phonePoint.Y, key + GameHotkeyConstant.SEPARATOR); state = true;
                        }
                    }
                }
            }
            catch (Exception e) { Log.SystemErr("expandImageSeek Exception .e=" + e); matchPoint = System.Drawing.Point.Empty; state = false; }
            return state;
        }
        /// <summary>
        /// Maps the CN name of each known icon to its EN constant. Only the first matching branch
        /// runs, and unknown names are left unchanged.
        /// </summary>
        private void conversionLanguage(SmartMatcheElement elements)
        {
            if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_DRINK_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_DRINK_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_PAINKILLER_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_PAINKILLER_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ADRENALINE_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_ADRENALINE_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FIRSTAIDLIT_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_FIRSTAIDLIT_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BANDAGE_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_BANDAGE_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FIRSTAIDBOX_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_FIRSTAIDBOX_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BATTERY_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_BATTERY_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_GRENADE_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_GRENADE_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_SMOKEBOMB_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_SMOKEBOMB_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BURNINGBOTTLE_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_BURNINGBOTTLE_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FLASHBOMB_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_FLASHBOMB_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_SAUCEPAN_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_SAUCEPAN_EN); }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_EXPAND_CN)) { elements.setFindImgName(SmartMatchConstant.SMART_MARCO_EXPAND_EN); }
        }
        /// <summary>
        /// Created on first read, including after clearAll set it to null.
        /// </summary>
        public Hashtable KeyMatches
        {
            get
            {
                if (this.keyMatches == null)
                {
                    this.keyMatches = new Hashtable();
                }
                return this.keyMatches;
            }
        }
        public Hashtable ElementAndMatchMap
        {
            get
            {
                if (this.elementAndMatchMap == null)
                {
                    this.elementAndMatchMap = new Hashtable();
                }
                return this.elementAndMatchMap;
            }
        }
        public String AppPackageName
        {
            get
            {
                return this.appPackageName;
            }
            set
            {
                this.appPackageName = value;
            }
        }
        /// <summary>
        /// The null check never applies to a struct; this simply returns the stored region.
        /// </summary>
        public OpenCvSharp.Rect BigRect
        {
            get
            {
                if (this.bigRect == null) { this.bigRect = new OpenCvSharp.Rect(); }
                return this.bigRect;
            }
            set
            {
                this.bigRect = value;
            }
        }
        /// <summary>
        /// Picks a search region from the icon's name using the matcher's screen size. Healing
        /// items and battery get the lower-left quarter, throwables get the bottom band from
        /// mid-width to three-quarter width, and other icons get no region.
        /// </summary>
        private void calculationRect(SmartMatcheElement elements)
        {
            //defalut setting with smart image position
            int roiWidth = this.ImageSeekTool.ScreenWidth; int roiHeigh = this.ImageSeekTool.ScreenHeight;
            if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_DRINK_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_PAINKILLER_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_ADRENALINE_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FIRSTAIDLIT_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BANDAGE_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FIRSTAIDBOX_EN) ||
                            elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BATTERY_EN)

                )
            {
                // With a 1280x720 screen: location (1, 361), size (639, 359), just inside the
                // lower-left quarter. The field is mutated directly because Rect is a struct.
                bigRect.Location = new OpenCvSharp.Point(1, roiHeigh / 2 + 1); bigRect.Size = new OpenCvSharp.Size(roiWidth / 2 - 1, roiHeigh / 2 - 1);
                elements.setFindRect(BigRect);
            }
            else if (elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_GRENADE_EN) ||
                    elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_SMOKEBOMB_EN) ||
                    elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_BURNINGBOTTLE_EN) ||
                    elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_SAUCEPAN_EN) ||
                    elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_FLASHBOMB_EN) ||
                    elements.getFindImgName().Equals(SmartMatchConstant.SMART_MARCO_SAUCEPAN_EN)
                )
            {
                // With a 1280x720 screen: location (641, 361), size (1280/2 - 1280/4 = 320, 359),
                // covering x 641 to 960 in the bottom half.
                bigRect.Location = new OpenCvSharp.Point(roiWidth / 2 + 1, roiHeigh / 2 + 1); bigRect.Size = new OpenCvSharp.Size(roiWidth / 2 - roiWidth / 4, roiHeigh / 2 - 1);
                elements.setFindRect(BigRect);
            }
            else
            {
                // Resetting BigRect stops the region from an earlier element carrying over to this
                // one.
                elements.setFindRect(default(Rect));
                BigRect = default(Rect);
            }
        }
        public System.Drawing.Point LatestPoint
        {
            get
            {
                if (this.latestPoint == null) { this.latestPoint = new System.Drawing.Point(); }
                return this.latestPoint;
            }
            set
            {
                this.latestPoint = value;
            }
        }
        /// <summary>
        /// Lazily created like the other tables; a setter allows replacing it.
        /// </summary>
        public Hashtable PicAndPointMap
        {
            get
            {
                if (this.picAndPointMap == null)
                {
                    this.picAndPointMap = new Hashtable();
                }
                return this.picAndPointMap;
            }
            set
            {
                this.picAndPointMap = value;
            }
        }
        /// <summary>
        /// Created on first read; after Release the same object is refilled by the next CvtColor
        /// into it.
        /// </summary>
        public Mat GrayTempMat
        {
            get
            {
                if (this.grayTempMat == null)
                {
                    this.grayTempMat = new Mat();
                }
                return this.grayTempMat;
            }
            set
            {
                this.grayTempMat = value;
            }
        }
        public List<String> ImageName
        {
            get
            {
                if (this.imageName == null)
                {
                    this.imageName = new List<String>();
                }
                return this.imageName;
            }
        }
        public Hashtable ImageNameAndKeyList
        {
            get
            {
                if (this.imageNameAndKeyList == null)
                {
                    this.imageNameAndKeyList = new Hashtable();
                }
                return this.imageNameAndKeyList;
            }
        }

        /// <summary>
        /// Converts a 4-channel image with BGRA2GRAY and any other with BGR2GRAY. The returned Mat
        /// is the shared GrayTempMat, so a later call overwrites it.
        /// </summary>
        public Mat BufImg2Mat(Mat bigMat)
        {
            if (bigMat == null) return null;
            Cv2.CvtColor(bigMat, GrayTempMat, bigMat.Channels() == 4 ? ColorConversionCodes.BGRA2GRAY : ColorConversionCodes.BGR2GRAY); return GrayTempMat;
        }
        /** 将在手机屏幕上的坐标点对应转换到具体的操作手机坐标点 */
        public OpenCvSharp.Point switchToMobileLoc(int imageW, int imageH, int piX, int piY)
        {

            // Both axes scale as screen * point / image. For screen width 1920, image width 1280
            // and x 101: 1920*101 = 193920, /1280 = 151.5, rounded to 3 places stays 151.5, and
            // the int cast truncates it to 151.
            int sW = this.ControlMode.getScreenResolutionW();
            int sH = this.ControlMode.getScreenResolutionH();
            int newPiX = piX; int newPiY = piY;
            decimal sw = Convert.ToDecimal(sW); decimal pix = Convert.ToDecimal(piX); decimal iw = Convert.ToDecimal(imageW); decimal mTmp = Math.Round((sw * pix));
            newPiX = (int)Math.Round((mTmp / iw), 3); decimal sh = Convert.ToDecimal(sH); decimal piy = Convert.ToDecimal(piY); decimal ih = Convert.ToDecimal(imageH);
            decimal mTmp1 = Math.Round((sh * piy)); newPiY = (int)Math.Round(mTmp1 / ih, 3); return new OpenCvSharp.Point(newPiX, newPiY);
        }
        public EvlaZo.GameHotKey.Control.GameControlMode ControlMode
        {
            get
            {
                return this.controlMode;
            }
        }
    }
    /// <summary>
    /// Checks the server for a newer key script and icon set for the current app, saves what it
    /// sends under the app's image folder, and triggers re-initialisation of the smart keys.
    /// </summary>
    public class SmartKeyAndMaterialDownload
    {
        private GameControlMode controlMode;
        public SmartKeyAndMaterialDownload(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
        }

        /// <summary>
        /// Returns at once; all network, file and re-init work runs on the thread started below.
        /// </summary>
        public void doStart()
        {
            // Nothing is sent without a control mode or a current request message.
            Thread downloadScriptThread = new Thread(() =>
            {
                if (controlMode != null)
                {
                    // The message startControlMode has just reloaded for the current app.
                    RequestHotkeyMsg requestHotKeyMsg = controlMode.getCurrentRequestHotkeyMsg();
                    if (requestHotKeyMsg == null)
                    {
                        return;
                    }


                    //获取本地脚本文件版本
                    int localScriptVersion = readLocalSmartKeyVersion();
                    // The server compares this version to decide whether to send new files. With
                    // no readable key file, INVALID_VERSION is sent. It goes into this request's own
                    // copy: the key-map request keeps the key map's version.
                    JObject paramJson = JObject.FromObject(requestHotKeyMsg);
                    paramJson["appKeyScriptVersion"] = localScriptVersion;

                    //下载脚本文件
                    string url = AppCenterConstant.smartDnUrl;
                    // The request body is the message's fields plus the local version, as JSON.
                    string param = paramJson.ToString();
                    //执行http的请求以及返回结果
                    string result = HttpClient.postHttpStr(url, param, Constants.TG_HTTP_GET_TIMEOUT, null, 0);
                    Log.SystemDebug("SmartKeyAndMaterialDownload - Request the url = " + url + ",   params = " + JsonConvert.SerializeObject(param));
                    Log.SystemDebug("SmartKeyAndMaterialDownload - Response the reslutStr = " + result);

                    if (!StringHelper.IsNullOrEmpty(result) && !"null".Equals(result))
                    {
                        try
                        {
                            JObject resultJson = (JObject)JsonConvert.DeserializeObject(result);
                            if (resultJson != null)
                            {
                                // Only status "0" counts as success; any other status ends the
                                // thread silently.
                                if (resultJson.ContainsKey("status") && resultJson["status"].ToString().Equals("0"))
                                {
                                    if (resultJson.ContainsKey("result"))
                                    {
                                        object resultObject = resultJson["result"];
                                        // An empty result or an empty JSON array means there is
                                        // nothing to download.
                                        if (resultObject == null || resultObject.ToString().Trim() == string.Empty || resultObject.ToString().Trim().Equals("[]"))
                                        {
                                            return;
                                        }
                                        JObject downloadMsg = JObject.FromObject(resultObject);

                                        if (downloadMsg != null)
                                        {
                                            if (downloadMsg.ContainsKey("isNewOrUpdate"))
                                            {
                                                try
                                                {
                                                  

                                                    // getValueByKey returns "" for a missing value, and
                                                    // Int32.Parse("") throws; the catch below logs it
                                                    // and nothing is saved.
                                                    int isNewOrUpdate = Int32.Parse(getValueByKey(downloadMsg, "isNewOrUpdate"));
                                                    switch (isNewOrUpdate)
                                                    {
                                                        // 1001 and 0 both mean download. Images are saved
                                                        // first, then the script, and only then are the
                                                        // smart keys and macro images re-initialised, so
                                                        // re-init reads the new files.
                                                        case 1001://新的下载或有版本更新的资源进行下载
                                                        case 0:
                                                            //解析含有图片的url的数组
                                                            JArray array = getArrayValueByKey(downloadMsg, "images");
                                                            if (array != null)
                                                            {
                                                                // A duplicate image name or a missing img_name or
                                                                // img_url throws out of imagesStrToMap. That skips
                                                                // the script save and re-init for this response.
                                                                saveToGame(imagesStrToMap(array));
                                                            }

                                                            //解析含有脚本的内容
                                                            saveSmartKeysToFile(getValueByKey(downloadMsg, "script"));

                                                            Log.SystemInfo("Smart Key And Material Download do Smart Key Init.");

                                                            controlMode.getControlMacro().doSmartKeyInit();
                                                            controlMode.getControlMacro().reInitMacroSmartImage();

                                                            
                                                            break;
                                                        // 1002, 1003 and any other code leave the local
                                                        // files untouched.
                                                        case 1002://不做更新处理
                                                        case 1003://直接跳过其他的不作后续处理
                                                        default:
                                                            break;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    Log.SystemErr("SmartKeyAndMaterialDownload =" + ex);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.SystemErr("SmartKeyAndMaterialDownload =" + ex);
                        }
                    }
                }
                else
                {
                    Log.SystemErr("SmartKeyAndMaterialDownload - controlMode is null.");
                }
            });

            downloadScriptThread.Name = "SmartKeyAndMaterialDownload";
            // As a background thread it does not keep the process alive at exit.
            downloadScriptThread.IsBackground = true;
            downloadScriptThread.Start();
        }
        /**
         * 根据键值获取其value值。
         * json：JObject
         * key：相关的键
         * returnString：返回字符串
         */
        private string getValueByKey(JObject json, string key)
        {
            // Returns the value's string form, or "" when the key is absent or the value is judged
            // empty.
            if ((json.ContainsKey(key)))
            {
                if (!StringHelper.IsNullOrEmpty(json.GetValue(key)))
                {
                    return json.GetValue(key).ToString();
                }
            }
            return "";
        }
        /**
         * 根据键值获取其value值。
         * json：JObject
         * key：相关的键
         * 返回 JArray
         */
        public JArray getArrayValueByKey(JObject json, string key)
        {
            // Re-serialises the token and parses it as a new JArray. A non-array value makes
            // JArray.Parse throw, which the caller's catch logs.
            if ((json.ContainsKey(key)))
            {
                if (!StringHelper.IsNullOrEmpty(json.GetValue(key)))
                {
                    JArray array = JArray.Parse(JsonConvert.SerializeObject(json.GetValue(key)));
                    return array;
                }

            }
            return null;
        }

        /// <summary>
        /// Reads the version stored in the app's key file. INVALID_VERSION is returned when the
        /// package name is blank, the folder or file is missing, the property is empty, or an
        /// exception occurs.
        /// </summary>
        private int readLocalSmartKeyVersion()
        {
            int version = SmartMatchConstant.INVALID_VERSION;
            try
            {
                string packName = controlMode.getPackName();
                if (packName == null || packName.Trim() == string.Empty)
                {
                    return version;
                }
                string saveFile = GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER + packName;
                if (!Directory.Exists(saveFile))
                {
                    return version;
                }

                string keyFile = saveFile + Path.DirectorySeparatorChar + SmartMatchConstant.keyFileNmae;
                if (!File.Exists(keyFile))
                {
                    return version;
                }

                // The key file is read as a property file, and appKeyScriptVersion holds the
                // version.
                PropertyOper resolvePropUtil = new PropertyOper(keyFile);
                string appKeyScriptVersionValue = resolvePropUtil.getProperty(SmartMatchConstant.appKeyScriptVersion, null);
                if (!StringHelper.IsNullOrEmpty(appKeyScriptVersionValue))
                {
                    try
                    {
                        // The parse helper is given 0 as its fallback value.
                        version = StringHelper.ParseInt(appKeyScriptVersionValue, 0);
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("readLocalSmartKeyVersion - Format version failed.  " + e.ToString());
                    }
                }
                resolvePropUtil.Clear();
                resolvePropUtil = null;
            }
            catch (Exception e2)
            {
                Log.SystemErr("readLocalSmartKeyVersion - Exception.  " + e2.ToString());
            }
            return version;
        }

        /// <summary>
        /// Ensures the app folder and key file exist even when no script came back, then overwrites
        /// the file with the script text.
        /// </summary>
        private void saveSmartKeysToFile(string scripts)
        {
            string packName = controlMode.getPackName();
            if (StringHelper.IsNullOrEmpty(packName))
            {
                return;
            }
            string saveFile = GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER + packName;
            if (!Directory.Exists(saveFile))
            {
                Directory.CreateDirectory(saveFile);
            }
            string keyFile = saveFile + Path.DirectorySeparatorChar + SmartMatchConstant.keyFileNmae;
            if (!File.Exists(keyFile))
            {
                try
                {
                    // Close releases the handle File.Create returns, so the writer below can open
                    // the file.
                    File.Create(keyFile).Close();
                }
                catch (IOException e)
                {
                    Log.SystemErr("Create SmartKeys file failed. " + e.ToString());
                }
            }

            // A blank script or the literal "null" leaves the file as it was, including a file
            // that was just created empty.
            if (!StringHelper.IsNullOrEmpty(scripts) && !"null".Equals(scripts))
            {
                try
                {
                    // append=false replaces the previous script entirely; WriteLine adds a
                    // trailing newline.
                    StreamWriter sw = new StreamWriter(keyFile, false);
                    sw.WriteLine(scripts);
                    sw.Close();
                }
                catch (Exception e)
                {
                    Log.SystemErr("Write script error. " + e.ToString());
                }
            }

            Log.SystemInfo("saveSmartKeysToFile - save to file. { " + scripts + " }.");
        }

        /// <summary>
        /// Turns entries of the form {img_name, img_url} into a name-to-URL dictionary. It returns
        /// null when the array is judged empty.
        /// </summary>
        private Dictionary<string, string> imagesStrToMap(JArray images)
        {
            Dictionary<string, string> imagesMap = null;
            if (!StringHelper.IsNullOrEmpty(images))
            {
                imagesMap = new Dictionary<string, string>();
                for (int i = 0; i < images.Count; i++)
                {
                    JObject tmp = JObject.Parse(JsonConvert.SerializeObject(images[i]));
                    string imageName = tmp.GetValue("img_name").ToString();
                    string imageUrl = tmp.GetValue("img_url").ToString();
                    imagesMap.Add(imageName, imageUrl);
                }
            }
            return imagesMap;
        }

        /// <summary>
        /// Downloads each image URL and saves it under its name in the app's folder. A failure for
        /// one image is logged and the rest still run.
        /// </summary>
        private void saveToGame(Dictionary<string, string> map)
        {
            string packName = controlMode.getPackName();
            if (StringHelper.IsNullOrEmpty(packName))
            {
                return;
            }
            string saveFile = GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER + packName;
            if (!Directory.Exists(saveFile))
            {
                Directory.CreateDirectory(saveFile);
            }
            if (map != null && map.Count > 0)
            {
                foreach (string key in map.Keys)
                {
                    string imageBase = saveFile + Path.DirectorySeparatorChar + key;

                    try
                    {
                        // Names that resolve outside the app folder, for example ones with "..\",
                        // are skipped before any download.
                        if (!isInsideFolder(saveFile, imageBase))
                        {
                            Log.SystemErr("Game Smartkey - image name outside save folder: " + key);
                            continue;
                        }
                        // Uses a 2000 ms request timeout. GetImageFromNet returns null on any
                        // failure, and the Save call below then throws into this catch.
                        Image mImg = new Uri(map[key]).GetImageFromNet(request =>
                        {
                            request.Timeout = 2000;
                        },
                        response =>
                        {
                            // The body is copied into memory first because GDI+ needs the source
                            // stream for the whole life of the Image, and the response is disposed
                            // once this function returns.
                            MemoryStream imageStream = new MemoryStream();
                            response.GetResponseStream().CopyTo(imageStream);
                            imageStream.Position = 0;
                            return Image.FromStream(imageStream);
                        });
                        mImg.Save(imageBase);
                       
                    }
                    catch (Exception ie)
                    {
                        Log.SystemErr("Game Smartkey - byte write failure. " + ie.ToString());
                    }

                }
            }
        }

        private static bool isInsideFolder(string folder, string path)
        {
            // The trailing separator makes the test match whole folder names: with root
            // "C:\a\pkg\", the path "C:\a\pkg2\x" does not start with it and is rejected.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Both paths are made absolute first, so relative segments are resolved before
            // comparing, ignoring case.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }


    /// <summary>
    /// Fetches an image over HTTP. The caller can adjust the request and supply its own
    /// response-to-Image conversion; any failure gives null instead of an exception.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// 获取网络图片
        /// </summary>
        /// <param name="url"></param>
        /// <param name="requestAction"></param>
        /// <param name="responseFunc"></param>
        /// <returns></returns>
        public static Image GetImageFromNet(this Uri url, Action<WebRequest> requestAction = null, Func<WebResponse, Image> responseFunc = null)
        {
            Image img;
            try
            {
                var httpWebRequest = WebRequest.Create(url);
                //设置请求头
                if (requestAction != null)
                {
                    // Runs before GetResponse so settings such as Timeout take effect for this
                    // request.
                    requestAction(httpWebRequest);
                }

                // The response is disposed when this block ends, so whatever responseFunc returns
                // must not depend on the response stream staying open.
                using (var httpWebResponse = httpWebRequest.GetResponse())
                {
                    if (responseFunc != null)
                    {
                        img = responseFunc(httpWebResponse);
                    }
                    else
                    {
                        img = Image.FromStream(httpWebResponse.GetResponseStream());
                    }
                }
            }
            catch
            {
                // Every error, from request creation to decoding, is swallowed, so callers must
                // handle a null return.
                img = null;
            }

            return img;
        }
    }



}
