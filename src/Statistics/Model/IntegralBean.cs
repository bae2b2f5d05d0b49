/*
 * Statistics payload that adds a user name to the base fields; addInstallInegral posts it only
 * when that name is non-empty.
 */
namespace EvlaZo.Statistics.Model
{
    public class IntegralBean : StatisticsBaseBean
    {
        private string Username;

        public string username
        {
            get
            {
                return this.Username;
            }
            set
            {
                this.Username = value;
            }
        }
    }
}
