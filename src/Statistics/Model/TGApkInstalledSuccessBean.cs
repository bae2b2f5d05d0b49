namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 游戏操作apk安装成功
     * */
    public class TGApkInstalledSuccessBean: ApkBean
    {
    }
}
