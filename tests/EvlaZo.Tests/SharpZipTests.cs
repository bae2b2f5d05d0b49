/*
 * Checks SharpZip round-tripping a folder through a zip, skipping entries whose names lead outside
 * the target, and throwing when the zip file is missing.
 */
using System.IO;
using EvlaZo.Common;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace EvlaZo.Tests
{
    public class SharpZipTests
    {
        [Fact]
        public void PackedGuideFolderUnpacksIntoTarget()
        {
            using (var dir = new TempDir())
            {
                Directory.CreateDirectory(dir.File("src/page"));
                File.WriteAllText(dir.File("src/index.html"), "<html/>");
                File.WriteAllText(dir.File("src/page/a.txt"), "A");
                SharpZip.PackFiles(dir.File("guide.zip"), dir.File("src"));

                string target = dir.File("out") + Path.DirectorySeparatorChar;
                Assert.True(SharpZip.UnpackFiles(dir.File("guide.zip"), target));
                Assert.Equal("<html/>", File.ReadAllText(target + "index.html"));
                Assert.Equal("A", File.ReadAllText(Path.Combine(target, "page", "a.txt")));
            }
        }

        [Fact]
        public void EntryLeavingTheTargetIsSkippedAndMissingZipThrows()
        {
            using (var dir = new TempDir())
            {
                // The zip is built by hand, with one byte in each entry. "../escape.txt" would
                // land in dir beside out.
                using (var zip = new ZipOutputStream(File.Create(dir.File("bad.zip"))))
                {
                    foreach (string name in new[] { "../escape.txt", "ok.txt" })
                    {
                        zip.PutNextEntry(new ZipEntry(name));
                        zip.Write(new byte[] { 65 }, 0, 1);
                    }
                }
                string target = dir.File("out") + Path.DirectorySeparatorChar;
                // The outside entry is skipped while the others are still unpacked, and the call
                // still returns true.
                Assert.True(SharpZip.UnpackFiles(dir.File("bad.zip"), target));
                Assert.True(File.Exists(target + "ok.txt"));
                Assert.False(File.Exists(dir.File("escape.txt")));

                // A missing archive throws FileNotFoundException rather than returning false.
                Assert.Throws<FileNotFoundException>(() => SharpZip.UnpackFiles(dir.File("none.zip"), target));
            }
        }
    }
}
