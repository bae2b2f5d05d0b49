/*
 * Common fields for every statistics payload: device id, client version and product id. Each is
 * filled from AppCenterConstant when an object is built and exposed through a lowercase property
 * that becomes its JSON key.
 */
using System;

namespace EvlaZo.Statistics.Model
{
    public class StatisticsBaseBean
    {
        private string DeviceId = "";
        private string Version;

        /// <summary>
        /// The initializer already calls getProductId and the constructor assigns it again, so the
        /// stored value is from the second call.
        /// </summary>
        private int ProductId = Common.AppCenterConstant.getProductId();

        public StatisticsBaseBean()
        {
            this.version = Common.AppCenterConstant.getTGBigVersion();
            this.deviceId = Common.AppCenterConstant.getDeviceId();
            this.productId = Common.AppCenterConstant.getProductId();
        }

        public string deviceId
        {
            get
            {
                return this.DeviceId;
            }
            set
            {
                this.DeviceId = value;
            }
        }

        public string version
        {
            get
            {
                return this.Version;
            }
            set
            {
                this.Version = value;
            }
        }

        public int productId
        {
            get
            {
                return this.ProductId;
            }
            set
            {
                this.ProductId = value;
            }
        }
    }
}
