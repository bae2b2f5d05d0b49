/*
 * Describes one hotkey script entry: its script text, a title, an explanation and a file name. It
 * also carries an id, update status, version, VIP flag and modification time, which keep the
 * placeholder defaults "0", "-1" or 0 until they are set. Each backing field is paired with a
 * lower-camel property that reads and writes it directly.
 */
namespace EvlaZo.GameHotKey.Model
{
    public class GamehotkeySetNormalBean
    {
        string Id = "0";
        string Script = "";
        string UpdateStatus = "-1";//0下载成功 1下载失败 -1未更新

        string ScriptDescription = "";
        string ScriptExplain = "";
        string AppKeyScriptVersion = "-1";
        string IsVip = "-1";
        string FileName = "";
        long LastModified = 0;

        /// <summary>
        /// The parameters Script and FileName hide the fields of the same name, so their values are
        /// stored through the lower-case properties. title becomes scriptDescription and desc
        /// becomes scriptExplain.
        /// </summary>
        public GamehotkeySetNormalBean(string title, string desc,string Script,string FileName) {
            script = Script;
            scriptDescription = title;
            scriptExplain = desc;
            fileName = FileName;
        }

        public string id
        {
            get { return Id; }
            set { Id = value; }
        }
        public string script
        {
            get { return Script; }
            set { Script = value; }
        }
        public string updateStatus
        {
            get { return UpdateStatus; }
            set { UpdateStatus = value; }
        }
        public string scriptDescription
        {
            get { return ScriptDescription; }
            set { ScriptDescription = value; }
        }
        public string scriptExplain
        {
            get { return ScriptExplain; }
            set { ScriptExplain = value; }
        }
        public string appKeyScriptVersion
        {
            get { return AppKeyScriptVersion; }
            set { AppKeyScriptVersion = value; }
        }
        public string isVip
        {
            get { return IsVip; }
            set { IsVip = value; }
        }
        public string fileName
        {
            get { return FileName; }
            set { FileName = value; }
        }

        public long lastModified
        {
            get { return LastModified; }
            set { LastModified = value; }
        }
    }
}
