/*
 * Statistics payload that adds an app's package and name to the base device, version and product
 * fields. Json.NET serializes it through the public lowercase properties, which only read and
 * write the private fields.
 */
namespace EvlaZo.Statistics.Model
{
    public class ApkBean : StatisticsBaseBean
    {
        private string ApkPack;
        private string ApkName;

        public string apkPack
        {
            get
            {
                return this.ApkPack;
            }
            set
            {
                this.ApkPack = value;
            }
        }

        public string apkName
        {
            get
            {
                return this.ApkName;
            }
            set
            {
                this.ApkName = value;
            }
        }
    }
}
