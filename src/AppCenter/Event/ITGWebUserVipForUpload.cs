namespace EvlaZo.AppCenter.Event
{
    /// <summary>
    /// VIP 校验完成后，上传用户的按键方案。
    /// Called by TGWebUserHandler after a check requested with REQUEST_USER_VIP_FOR_HOTKEY_UPLOAD.
    /// </summary>
    public interface ITGWebUserVipForUpload
    {
        void uploadUserHotkey();
    }
}
