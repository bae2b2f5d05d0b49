/*
 * Snapshot of the connected phone for statistics. The constructor keeps the main form and at once
 * copies ids, model, brand, SDK version and manufacturer from its connection logic's device info.
 * The connection type is recorded as USB (0) or WIFI (1), and the vendor and product names are
 * filled only on USB. Nothing is read when no device is connected, and any exception is logged
 * rather than thrown, so a bean can leave construction with some or all fields null.
 */
using System;
using EvlaZo.AppCenter.Download.Model;

namespace EvlaZo.Statistics.Model
{
    public class MobileBean : StatisticsBaseBean
    {
        private String Pid;
        private String Vid;
        private String Model;
        private String Brand;
        private String VendorName;
        private String ProductName;
        private String SdkVersion;
        private String Manufacturer;
        
        public String pid
        {
            get
            {
                return this.Pid;
            }
            set
            {
                this.Pid = value;
            }
        }
        public String vid
        {
            get
            {
                return this.Vid;
            }
            set
            {
                this.Vid = value;
            }
        }
        public String model
        {
            get
            {
                return this.Model;
            }
            set
            {
                this.Model = value;
            }
        }
        public String brand
        {
            get
            {
                return this.Brand;
            }
            set
            {
                this.Brand = value;
            }
        }
        public String vendorName
        {
            get
            {
                return this.VendorName;
            }
            set
            {
                this.VendorName = value;
            }
        }
        public String productName
        {
            get
            {
                return this.ProductName;
            }
            set
            {
                this.ProductName = value;
            }
        }
        public String sdkVersion
        {
            get
            {
                return this.SdkVersion;
            }
            set
            {
                this.SdkVersion = value;
            }
        }
        public String manufacturer
        {
            get
            {
                return this.Manufacturer;
            }
            set
            {
                this.Manufacturer = value;
            }
        }
        /// <summary>
        /// Reported connection code: 0 for USB or 1 for WiFi, as chosen in initDatum. A bean whose
        /// data were never read keeps the default 0.
        /// </summary>
        public int connectType
        {
            get
            {
                return this.ConnectType;
            }
            set
            {
                this.ConnectType = value;
            }
        }

        /// <summary>
        /// These are this class's own codes for connectType; they do not follow the
        /// CurrentConnectMode numbering checked in initDatum.
        /// </summary>
        private static int USB = 0;
        private static int WIFI = 1;

        private Form_Control mainForm = null;
        /// <summary>
        /// Starts at USB. Instance field initializers run before the constructors, so this default
        /// is in place before initDatum runs.
        /// </summary>
        private int ConnectType = USB;

        public MobileBean(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            // Runs after the base constructor has filled deviceId, version and productId. A null
            // mainForm makes initDatum throw inside its try, which is logged and leaves every
            // device field null.
            this.initDatum();
        }

        public void initDatum()
        {
            try
            {
                if (mainForm.IsDeviceConnected())
                {
                    // Each value is fetched again through getConnectionLogic().deviceInfo. If an
                    // exception stops the copy midway, the fields already assigned keep their
                    // values.
                    vid = mainForm.getConnectionLogic().deviceInfo.Vid;
                    pid = mainForm.getConnectionLogic().deviceInfo.Pid;
                    model = mainForm.getConnectionLogic().deviceInfo.Model;
                    brand = mainForm.getConnectionLogic().deviceInfo.Brand;
                    sdkVersion = mainForm.getConnectionLogic().deviceInfo.SDKVersion;
                    manufacturer = mainForm.getConnectionLogic().deviceInfo.Manufacturer;
                    // CurrentConnectMode 1 is USB (0 WiFi, 2 cast). vendorName and productName are
                    // set only for USB, so they stay null for a WiFi connection.
                    if (mainForm.getConnectionLogic().deviceInfo.CurrentConnectMode != 1)
                    {
                        this.connectType = WIFI;
                    }
                    else
                    {
                        this.connectType = USB;
                        // The vendor name reuses Manufacturer, and the product name comes from
                        // DevNmae.
                        vendorName = mainForm.getConnectionLogic().deviceInfo.Manufacturer;
                        productName = mainForm.getConnectionLogic().deviceInfo.DevNmae;
                    }

                    Log.SystemInfo("Init mobile data. { " + this.toString() + " }");
                }
            }
            catch (Exception e)
            {
                Log.SystemErr("MobileBean --> initDatum. " + e.ToString());
            }
        }

        /// <summary>
        /// Plain method, not an override of ToString, so concatenating the bean into a string does
        /// not call it. Null fields print as empty text, e.g. "pid=, vid=" for an unread bean, and
        /// connectType prints as 0 or 1.
        /// </summary>
        public String toString()
        {
            return "MobileBean [pid=" + pid + ", vid=" + vid + ", model=" + model + ", brand=" + brand + ", vendorName=" + vendorName
                    + ", productName=" + productName + ", sdkVersion=" + sdkVersion + ", manufacturer=" + manufacturer + ", connectType="
                    + connectType + "]";
        }
    }
}
