/*
 * Checks that SettingValue writes its choices to the settings file and that a new instance reads
 * them back, along with the fallbacks its getters give. Each test starts with no file: the
 * constructor keeps any existing text in memory and deletes the file, and Dispose writes that text
 * back or deletes whatever the test left.
 */
using System;
using System.IO;
using System.Reflection;
using EvlaZo.Common;
using Xunit;

namespace EvlaZo.Tests
{
    /// <summary>
    /// The user settings file under Constants.TG_TEMP_PATH, through SettingValue. A fresh
    /// instance stands for the next start of the program; the user's own file is put back after.
    /// </summary>
    public class SettingValueTests : IDisposable
    {
        private readonly string file = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "resource" + Path.DirectorySeparatorChar + Constants.SETTING_FILE;
        private readonly string saved;

        public SettingValueTests()
        {
            saved = File.Exists(file) ? File.ReadAllText(file) : null;
            if (saved != null) File.Delete(file);
        }

        public void Dispose()
        {
            if (saved != null) File.WriteAllText(file, saved); else File.Delete(file);
        }

        private static SettingValue NextStart()
        {
            // Passing true lets Activator call the non-public parameterless constructor, so each
            // call gets a new instance rather than the shared one, and what it reports can only
            // have come through the file.
            return (SettingValue)Activator.CreateInstance(typeof(SettingValue), true);
        }

        [Fact]
        public void FirstRunChoicesAreThereOnTheNextStart()
        {
            SettingValue first = NextStart();
            // With no file at all, the lock-mouse tip defaults to shown and auto sleep to off.
            Assert.True(first.getLockMouseTip());
            Assert.False(first.getMobilePhoneAutoSleep());
            first.saveMobilePhoneAutoSleep(true);
            first.saveThaLockAppTip("serial-1", true);
            first.ShowLockMobileAppDialog(true);

            SettingValue next = NextStart();
            Assert.True(next.getMobilePhoneAutoSleep());
            Assert.True(next.getThaLockAppTip("serial-1"));
            // The app tip is kept per serial, so a serial that was never saved reads as false.
            Assert.False(next.getThaLockAppTip("serial-2"));
            Assert.True(next.IsShowLockMobileAppDialog());
            // The stored text is bool.ToString of the saved value, hence "True".
            Assert.Equal("True", next.getSettingValue("MOBILE_PHONE_QUTO_SLEEP"));
        }

        [Fact]
        public void StoredValuesFallBackWhereTheCodeSays()
        {
            // The test expects 0.9 to be refused in favour of 0.1, the x entry not to stop the
            // line after it, and the upper-case FALSE to still turn the tip off.
            File.WriteAllLines(file, new[] { "MOUSE_WHEEL_EVENT_PIX=0.9", "USER_HELP_SECOND_TIP_VAL=x", "GAME_CONTROL_LOCK_MOUSE_TIP=FALSE" });
            SettingValue s = NextStart();
            Assert.Equal(0.1, s.getMouseWheelPix());
            Assert.False(s.getLockMouseTip());
            s.saveSettingValue("MOUSE_WHEEL_EVENT_PIX", "0.3");
            Assert.Equal(0.3, NextStart().getMouseWheelPix());

            // An unknown window name gives a default rectangle 70% of the working-area width,
            // centred: for a width of 1920, w = 1344 and x = 960 - 672 = 288.
            string[] rect = s.getWindowsLocation("NO_SUCH_WINDOW").Split(',');
            int width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            Assert.Equal((int)(width * 0.7), int.Parse(rect[2]));
            Assert.Equal(width / 2 - int.Parse(rect[2]) / 2, int.Parse(rect[0]));
            s.saveWindowsLocation("MAIN", new System.Drawing.Point(5, 6), 700, 400, 1);
            Assert.Equal("5,6,700,400,1", NextStart().getWindowsLocation("MAIN"));
        }

        [Fact]
        public void SavedLanguageIsLoaded()
        {
            // The value goes through the shared instance. The finally block resets USE_LANGUAGE so
            // later tests see automatic language choice again.
            SettingValue.getInstance().saveSettingValue(LanguageUtil.SETTING_LANGUAGE, "en");
            LanguageUtil.loadCurrentLanguage();
            try
            {
                Assert.Equal("en", LanguageUtil.getCurrentLanguage());
                Assert.True(LanguageUtil.isLanguageForEN_US);
                Assert.False(LanguageUtil.isLanguageForZH_CN);
            }
            finally
            {
                LanguageUtil.USE_LANGUAGE = LanguageUtil.LANGUAGE_AUTO;
            }
        }
    }
}
