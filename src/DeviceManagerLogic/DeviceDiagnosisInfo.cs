/*
 * Holds one connection's settings and state as text in fourteen string properties. They are filled
 * either through the full constructor or one by one after the empty one. No property is checked or
 * converted, so whatever is assigned is serialised as is, and unset ones stay null.
 */
namespace EvlaZo.DeviceManagerDeviceDiagnosisInfo
{
    /// <summary>
    /// The connection as the feedback page receives it (serialised to JSON, one text a field).
    /// </summary>
    public class DeviceDiagnosisInfo
    {
        public string GraphicsCardModel { get; set; }
        public string DeviceModel { get; set; }
        public string Screening { get; set; }
        public string SportQulity { get; set; }
        public string ScreenshotMode { get; set; }
        public string CodeMode { get; set; }
        public string DecodeMode { get; set; }
        public string RenderMode { get; set; }
        public string ImageQuality { get; set; }
        public string Resolution { get; set; }
        public string SimulatedClick { get; set; }
        public string AdbPath { get; set; }
        public string Version { get; set; }
        public string ConnectionType { get; set; }

        /// <summary>
        /// Leaves every property null. Serialisers that build the object first and then set its
        /// properties need this public parameterless form.
        /// </summary>
        public DeviceDiagnosisInfo()
        {
        }

        /// <summary>
        /// All fourteen parameters are strings, so arguments passed in a swapped order still
        /// compile; keep them in the same order as the properties above.
        /// </summary>
        public DeviceDiagnosisInfo(string graphicsCardModel, string deviceModel, string screening, string sportQulity,
            string screenshotMode, string codeMode, string decodeMode, string renderMode, string imageQuality,
            string resolution, string simulatedClick, string adbPath, string version, string connectionType)
        {
            GraphicsCardModel = graphicsCardModel;
            DeviceModel = deviceModel;
            Screening = screening;
            SportQulity = sportQulity;
            ScreenshotMode = screenshotMode;
            CodeMode = codeMode;
            DecodeMode = decodeMode;
            RenderMode = renderMode;
            ImageQuality = imageQuality;
            Resolution = resolution;
            SimulatedClick = simulatedClick;
            AdbPath = adbPath;
            Version = version;
            ConnectionType = connectionType;
        }
    }
}
