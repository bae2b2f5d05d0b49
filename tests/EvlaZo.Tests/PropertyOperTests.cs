/*
 * Exercises PropertyOper on files in a temporary folder: which separators it reads, how repeated,
 * bare and missing keys come out, and what order Save writes. A missing file starts empty and,
 * once saved, gives back a non-ASCII value on reload.
 */
using System.IO;
using System.Linq;
using System.Text;
using EvlaZo.Common;
using Xunit;

namespace EvlaZo.Tests
{
    public class PropertyOperTests
    {
        [Fact]
        public void ReadsEveryLineFormAndSavesItBackInOrder()
        {
            using (var dir = new TempDir())
            {
                string path = dir.File("settings.properties");
                // The text mixes a comment, the '=', ':' and space separators, a blank line, an
                // escaped '=' in a key, a repeated key a and a key e with no value.
                File.WriteAllText(path, "# head\na=1\nb : two words\nc 3\n\nd\\=x=4\na=5\ne\n", new UTF8Encoding(false));

                var p = new PropertyOper(path);
                Assert.Equal("two words", p.getProperty("b"));
                Assert.Equal("3", p.getProperty("c"));
                Assert.Equal("4", p.getProperty("d\\=x"));
                Assert.Equal("5", p.getProperty("a"));
                Assert.Equal("", p.getProperty("e"));
                Assert.Equal("", p.getProperty("missing"));
                Assert.Equal("dflt", p.getProperty("missing", "dflt"));

                p.addProperty("c", true);
                p.Save();
                // Each line is saved as key=value. The repeated a keeps only its later value and
                // place, the updated c moves to the end, and the blank line comes back as '#'.
                Assert.Equal(new[] { "# head", "b=two words", "#", "d\\=x=4", "a=5", "e=", "c=True" }, File.ReadAllLines(path));
                Assert.Equal(new[] { "# head", "b", "#", "d\\=x", "a", "e", "c" }, new PropertyOper(path).Keys.Cast<string>());
            }
        }

        [Fact]
        public void MissingFileIsEmptyUntilSaved()
        {
            using (var dir = new TempDir())
            {
                string path = dir.File("new.properties");
                var p = new PropertyOper(path);
                Assert.Empty(p);
                p.addProperty("k", "中文");
                p.Save();
                p.reload();
                Assert.Equal("中文", p.getProperty("k"));
            }
        }
    }
}
