/*
 * Saves a key-map scheme through GameHotkeyValue under a random package name, then reads it back
 * through a fresh instance and through readFileContent. It also checks the rules for a scheme not
 * yet saved, for a save that replaces the whole file, for deletion, and for matching a package's
 * numbered copies. Dispose deletes the file that this instance's name maps to, so tests never
 * share scheme files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvlaZo.Common;
using EvlaZo.GameHotKey;
using Xunit;

namespace EvlaZo.Tests
{
    /// <summary>
    /// The key-map editor's scheme files (GameHotkeyValue under TG_TEMP_PATH/resource/game/user).
    /// Files written here are removed.
    /// </summary>
    public class SchemeFileTests : IDisposable
    {
        /// <summary>
        /// Eight hex digits of a new GUID give each test instance its own package name; xUnit
        /// builds a new instance for every test.
        /// </summary>
        private readonly string name = "com.evlazo.t" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            // xUnit calls this after every test, whether it passed or failed, and a test may end
            // before any file was written.
            if (File.Exists(SchemeFile())) File.Delete(SchemeFile());
        }

        private string SchemeFile()
        {
            return GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER + Path.DirectorySeparatorChar + name + GameHotkeyConstant.HOTKEY_FILE_SUFFIX;
        }

        [Fact]
        public void SavedSchemeIsReadBackWhenTheEditorReopens()
        {
            // As doHandlerForSave builds it: a key saved as its code (81, Q).
            var map = new Dictionary<string, object>
            {
                { GameHotkeyConstant.SCRIPT_ID, "0" },
                { GameHotkeyConstant.SCRIPT_DESCRIPTION, "我的方案" },
                { GameHotkeyConstant.APPKEYSCRIPTVERSION, 3 },
                { GameHotkeyConstant.HOTKEY_PANEL_SIZE, "1280,720" },
                { GameHotkeyConstant.ToolboxType.DEFAULT.ToString(), "81,CENTER,540,960,100,200,60,60;" },
            };
            // save writes the map to the file that SchemeFile names, creating the file.
            new GameHotkeyValue(null, name, false).save(map);
            Assert.True(File.Exists(SchemeFile()));

            // A new instance has to read the file from disk, so the values checked below come from
            // the saved file rather than from the saving object.
            var reopened = new GameHotkeyValue(null, name, false);
            Assert.True(reopened.checkHotkeyFileExists());
            Assert.Equal(3, reopened.getHotkeyVersion());
            var hotkeys = reopened.getAllHotkeys();
            Assert.Equal("1280,720", hotkeys[GameHotkeyConstant.HOTKEY_PANEL_SIZE]);
            Assert.Equal("81,CENTER,540,960,100,200,60,60;", hotkeys[GameHotkeyConstant.ToolboxType.DEFAULT.ToString()]);

            // The bean holds the id, the description, the package name as fileName, and the
            // version as the string "3".
            var bean = reopened.readFileContent(SchemeFile(), false);
            Assert.Equal(new[] { "0", "我的方案", name, "3" }, new[] { bean.id, bean.scriptDescription, bean.fileName, bean.appKeyScriptVersion });
        }

        [Fact]
        public void SchemeFileRules()
        {
            var scheme = new GameHotkeyValue(null, name, false);
            // Before any save, both readers return null rather than an empty result.
            Assert.Null(scheme.getAllHotkeys());
            Assert.Null(scheme.readFileContent(SchemeFile(), false));

            // A save replaces the whole file; a scheme without id or version gets "0" and "-1";
            // a uXXXX description is decoded.
            scheme.save(new Dictionary<string, object> { { "AIM_X", "1" }, { GameHotkeyConstant.SCRIPT_ID, "7" } });
            // This save replaces the first one, so AIM_X and id 7 are gone, and the bean falls
            // back to id "0" and version "-1".
            scheme.save(new Dictionary<string, object> { { GameHotkeyConstant.SCRIPT_DESCRIPTION, "u4f60u597d" } });
            var bean = scheme.readFileContent(SchemeFile(), false);
            Assert.Equal(new[] { "0", "你好", "-1" }, new[] { bean.id, bean.scriptDescription, bean.appKeyScriptVersion });
            Assert.False(new GameHotkeyValue(null, name, false).getAllHotkeys().ContainsKey("AIM_X"));

            // The same package's schemes: its own file and its numbered copies, dots taken literally.
            Assert.True(scheme.checkWhetherSimilar(name, name.ToUpper() + ".properties"));
            Assert.True(scheme.checkWhetherSimilar(name, name + "(2).properties"));
            // Replacing the dots breaks the match, so the dots in the package name are not treated
            // as wildcards.
            Assert.False(scheme.checkWhetherSimilar(name, name.Replace('.', 'x') + "(2).properties"));
            // Extra text between the package name and the "(n)" copy number is rejected.
            Assert.False(scheme.checkWhetherSimilar(name, name + "x(2).properties"));

            // After the delete, the file and both readers are back to the state of a scheme that
            // was never saved.
            scheme.deleteCurFile();
            Assert.False(File.Exists(SchemeFile()));
            Assert.False(scheme.checkHotkeyFileExists());
            Assert.Null(scheme.getAllHotkeys());
        }
    }
}
