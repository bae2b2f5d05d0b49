namespace EvlaZo.AppCenter.Event
{
    /// <summary>
    /// 登录和 VIP 状态重新校验后的处理。
    /// Called by TGWebUserHandler after a check requested with REQUEST_USER_VIP_FOR_CHECK.
    /// </summary>
    public interface ITGWebUserCheckVip
    {
        void checkLoginAndVipState();
    }
}
