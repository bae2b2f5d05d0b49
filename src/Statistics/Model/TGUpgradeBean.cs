/*
 * Extends StatisticsBaseBean with the most recent updated version, kept as a string.
 */
using System;

namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 游戏更新
     * */
    public class TGUpgradeBean:StatisticsBaseBean
    {
        /**
         * 最近更新的版本
         * */
        private String LastVersion;

        public TGUpgradeBean()
        {
            // Starts as an empty string rather than null until a caller sets lastVersion.
            this.lastVersion = "";
        }

        public String lastVersion
        {
            get { return LastVersion; }
            set { LastVersion = value; }
        }
    }
}
