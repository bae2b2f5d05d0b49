/*
 * Mutable holder for an app's display name and package name, plus a device serial. The constructor
 * leaves the serial null, so it must be set separately through setSerial.
 */
namespace EvlaZo.GameHotKey.Model
{
    public class CurrentAppObject
    {
        private string appName;
        private string packName;
        private string serial;

        public CurrentAppObject(string appName, string packName)
        {
            this.appName = appName;
            this.packName = packName;

        }

        public string getAppName()
        {
            return appName;
        }

        public void setAppName(string appName)
        {
            this.appName = appName;
        }

        public string getPackName()
        {
            return packName;
        }

        public void setPackName(string packName)
        {
            this.packName = packName;
        }

        public string getSerial()
        {
            return serial;
        }

        public void setSerial(string serial)
        {
            this.serial = serial;
        }

        /// <summary>
        /// Null fields are concatenated as empty text. This is a separate method from
        /// object.ToString, so ordinary string conversion of the object does not call it.
        /// </summary>
        public string toString()
        {
            return "CurrentAppObject [appName=" + appName + ", packName=" + packName + ", serial=" + serial + "]";
        }


    }
}
