using System;
using System.IO;

// The settings store and the language texts are process-wide; tests touching them run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EvlaZo.Tests
{
    /// <summary>A fresh folder under the system temp folder, removed on Dispose.</summary>
    public sealed class TempDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evlazo-" + Guid.NewGuid().ToString("N"));

        public TempDir() { Directory.CreateDirectory(Path); }

        public string File(string name) { return System.IO.Path.Combine(Path, name); }

        public void Dispose() { try { Directory.Delete(Path, true); } catch (IOException) { } }
    }
}
