using System;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Control;
using EvlaZo.GameHotKey.Model;
using EvlaZo.GameHotKey.Smartkeys;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using Xunit;

namespace EvlaZo.Tests
{
    /// <summary>
    /// Smart keys on OpenCvSharp 4. Its native runtime is served for x86-64 only: .ci/run leaves this
    /// class out on other machines. The icons and phone pictures are drawn here; the package's material
    /// folder under Constants.TG_TEMP_PATH is removed after (with the smartkey folder if it was made).
    /// </summary>
    public class SmartMatchTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly string pack = "com.evlazo.smart" + Guid.NewGuid().ToString("N");
        private readonly bool hadSmartkeyFolder = Directory.Exists(GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER);

        public void Dispose()
        {
            string folder = GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER;
            if (Directory.Exists(folder + pack)) Directory.Delete(folder + pack, true);
            if (!hadSmartkeyFolder && Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>A 1280x720 phone picture, with the drink icon at (300,500) when asked.</summary>
        private static Bitmap Picture(bool withIcon)
        {
            Bitmap b = new Bitmap(1280, 720);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.FromArgb(40, 60, 40));
                g.FillRectangle(Brushes.Gray, 100, 420, 120, 60);
                if (withIcon)
                {
                    g.FillEllipse(Brushes.White, 300, 500, 48, 48);
                    g.FillRectangle(Brushes.Red, 318, 508, 12, 32);
                    g.DrawLine(new Pen(Color.Blue, 4), 300, 548, 348, 500);
                }
            }
            return b;
        }

        [Fact]
        public void DownloadedItemIconIsLoadedForThePackageAndFoundInItsAreaOfThePicture()
        {
            // The icon where the material download saves it: GAME_SYSTEM_IMAGES_SAVED_FOLDER/<pack>/<img_name>;
            // the smart keys read that folder (a path spelt with backslashes finds it only under MONO_IOMAP).
            Assert.Equal(GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER, SmartMatchConstant.SMART_MATCH_FIND_IMAGE_SOURCE);
            Directory.CreateDirectory(GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER + pack);
            using (Bitmap picture = Picture(true))
            using (Bitmap icon = picture.Clone(new Rectangle(300, 500, 48, 48), picture.PixelFormat))
            {
                icon.Save(Path.Combine(GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER + pack, "drink.png"));
            }

            // The app on the phone, as startControlMode sets it; the matcher's picture size, as its
            // constructor takes it from the connection.
            GameControlMode gcm = new GameControlMode(null);
            typeof(GameControlMode).GetField("currentAppObject", Private).SetValue(gcm, new CurrentAppObject(null, pack));
            MacroSmartImageSeek seek = new MacroSmartImageSeek(gcm);
            SmartMatchPictures tool = (SmartMatchPictures)FormatterServices.GetUninitializedObject(typeof(SmartMatchPictures));
            tool.ScreenWidth = 1280;
            tool.ScreenHeight = 720;
            typeof(MacroSmartImageSeek).GetField("imageSeekTool", Private).SetValue(seek, tool);

            // A macro's SmartKey line names the item in Chinese.
            seek.initSmartMatcheElement(SmartMatchConstant.SMART_MARCO_DRINK_CN, "70");
            seek.initMacroImageSeek();
            DictionaryEntry loaded = Assert.Single(seek.ElementAndMatchMap.Cast<DictionaryEntry>());
            SmartMatcheElement drink = (SmartMatcheElement)loaded.Key;
            Mat small = (Mat)loaded.Value;
            Assert.Equal("drink", drink.getFindImgName());
            Assert.Equal(new OpenCvSharp.Size(48, 48), small.Size());
            // Items are searched in the lower-left quarter of the picture.
            Assert.Equal(new Rect(1, 361, 639, 359), drink.getFindRect());

            // Matched as targetImageSeek matches it: the icon's top-left corner in the whole picture.
            using (Mat screen = BitmapConverter.ToMat(Picture(true)))
            {
                Assert.Equal(new System.Drawing.Point(300, 500), tool.StartImageSeek(screen, small, true, drink.getSim(),
                    SmartMatchConstant.SMART_MATCH_METHOD, false, drink.getHandleVal(), drink.getFindRect()));
            }
            using (Mat screen = BitmapConverter.ToMat(Picture(false)))
            {
                Assert.Equal(System.Drawing.Point.Empty, tool.StartImageSeek(screen, small, true, drink.getSim(),
                    SmartMatchConstant.SMART_MATCH_METHOD, false, drink.getHandleVal(), drink.getFindRect()));
                // A squared-difference search judges by its best, smallest difference too.
                Assert.Equal(System.Drawing.Point.Empty, tool.StartImageSeek(screen, small, true, drink.getSim(),
                    TemplateMatchModes.SqDiffNormed, false, drink.getHandleVal(), drink.getFindRect()));
            }
        }
    }
}
