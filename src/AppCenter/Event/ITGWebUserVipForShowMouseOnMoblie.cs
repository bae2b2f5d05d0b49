namespace EvlaZo.AppCenter.Event
{
    /// <summary>
    /// VIP 状态变化后，重新检查手机屏幕上的鼠标显示（VIP 功能）。
    /// Called by TGWebUserHandler each time the user becomes VIP or stops being VIP.
    /// </summary>
    public interface ITGWebUserVipForShowMouseOnMoblie
    {
        void CheckShowMouseOnMoblie();
    }
}
