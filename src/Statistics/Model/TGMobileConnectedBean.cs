namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 手机连接成功
     * */
    public class TGMobileConnectedBean:MobileBean
    {
        /**
        * 构造函数
        * */
        public TGMobileConnectedBean(Form_Control mainForm)
            : base(mainForm)
        {
        }
    }
}
