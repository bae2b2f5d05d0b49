/*
 * Checks that the Chinese and English property files under the run resource path hold the same
 * non-empty set of keys, and that PropertiesValue.getMessage answers from one of them, with an
 * empty string for an unknown key.
 */
using System.IO;
using System.Linq;
using EvlaZo.Common;
using Xunit;

namespace EvlaZo.Tests
{
    public class LanguageTextTests
    {
        [Fact]
        public void BothLanguageFilesHoldTheSameKeysAndTheUiReadsThem()
        {
            var zh = new PropertyOper(Constants.APP_RUN_RESOURCE_PATH() + "appZH.properties");
            var en = new PropertyOper(Constants.APP_RUN_RESOURCE_PATH() + "app_en_US.properties");
            Assert.NotEmpty(zh);
            // Both key lists are sorted first, so only the sets must match, not their order in the
            // files.
            Assert.Equal(zh.Keys.Cast<string>().OrderBy(k => k), en.Keys.Cast<string>().OrderBy(k => k));
            // PropertyOper keeps comment lines as keys, so this asserts that the language files
            // carry no comments.
            Assert.DoesNotContain(zh.Keys.Cast<string>(), k => k.StartsWith("#"));

            string prompt = PropertiesValue.getMessage("tg.prompt");
            Assert.Contains(prompt, new[] { zh.getProperty("tg.prompt"), en.getProperty("tg.prompt") });
            Assert.Equal("", PropertiesValue.getMessage("no.such.key"));
        }
    }
}
