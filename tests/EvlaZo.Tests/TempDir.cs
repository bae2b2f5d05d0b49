using System;
using System.IO;

// The settings store and the language texts are process-wide; tests touching them run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Xunit.TestFramework("EvlaZo.Tests.LoadFirstFramework", "EvlaZo.Tests")]

namespace EvlaZo.Tests
{
    /// <summary>
    /// Under Mono, Form_Control cannot load (WPF fields), and once it has failed no class holding a
    /// Form_Control field loads either. The classes the tests use are loaded first, then the form is
    /// let fail once, so every test sees the same state whatever the order.
    /// </summary>
    public sealed class LoadFirstFramework : Xunit.Sdk.XunitTestFramework
    {
        public LoadFirstFramework(Xunit.Abstractions.IMessageSink sink) : base(sink)
        {
            foreach (Type t in new[] { typeof(GameHotKey.Control.GameControlMode), typeof(GameHotKey.GameHotkeyValue),
                typeof(ConnectionLogic.Connection), typeof(DeviceManagerLogic.DeviceManager),
                typeof(InitEnviroment.Initialization), typeof(Statistics.Model.TGMobileConnectedFailedBean),
                typeof(Statistics.Model.TGActiveUsedBean), typeof(Statistics.StatisticsOperation), typeof(GameHotKey.Smartkeys.SmartMatchConstant) })
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(Type.GetType("EvlaZo.Form_Control, EvlaZo", true).TypeHandle); }
            catch (TypeLoadException) { }
        }
    }

    /// <summary>A fresh folder under the system temp folder, removed on Dispose.</summary>
    public sealed class TempDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evlazo-" + Guid.NewGuid().ToString("N"));

        public TempDir() { Directory.CreateDirectory(Path); }

        public string File(string name) { return System.IO.Path.Combine(Path, name); }

        public void Dispose() { try { Directory.Delete(Path, true); } catch (IOException) { } }
    }
}
