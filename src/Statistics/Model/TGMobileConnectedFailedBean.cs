/*
 * Extends MobileBean with the error code, error message and computer information of a failed phone
 * connection. The constructor passes the form to the base constructor first, then fills all three
 * values.
 */
using System;

namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 手机连接失败
     * */
    public class TGMobileConnectedFailedBean : MobileBean
    {
        /**
        * 错误码
        * */
        private String ErrorCode;
        private String ErrorMsg;
        private String SystemInfo;

        /**
        * 构造函数
        * */
        public TGMobileConnectedFailedBean(String errorCode, String errorMsg, Form_Control mainForm): base(mainForm)
        {
            this.errorCode = errorCode;
            this.errorMsg = errorMsg;
            // Unlike the other two values, this is not passed in but read from
            // StatisticsConstant.getComputerInfo, so it reflects the state when the bean is built.
            this.systemInfo = StatisticsConstant.getComputerInfo();
        }

        public String errorCode
        {
            get { return ErrorCode; }
            set { ErrorCode = value; }
        }

        public String errorMsg
        {
            get { return ErrorMsg; }
            set { ErrorMsg = value; }
        }

        public String systemInfo
        {
            get { return SystemInfo; }
            set { SystemInfo = value; }
        }
    }
}
