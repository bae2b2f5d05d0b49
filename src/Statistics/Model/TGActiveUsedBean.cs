/*
 * Active-use statistics bean whose connection count is 1 when built with a form and 0 when built
 * with null. sendActiveUsed posts it only when that count is positive, so a bean built with null
 * is dequeued and dropped.
 */
using EvlaZo.GameHotKey;

namespace EvlaZo.Statistics.Model
{
    /// <summary>
    ///使用过程中设备连接次数的统计
    /// </summary>
    public class TGActiveUsedBean : StatisticsBaseBean
    {
        private Form_Control mainForm = null;
        private int ConnectionNum = 0;

        public TGActiveUsedBean(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            if (mainForm != null)
            {
                this.connectionNum = 1;
            }
        }

        public int connectionNum
        {
            get
            {
                return this.ConnectionNum;
            }
            set
            {
                this.ConnectionNum = value;
            }
        }
    }
}
