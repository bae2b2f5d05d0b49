namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 手机应用详情表
     * 安装游戏
     * */
    public class TGLocalApkInstalledBean: ApkBean
    {
    }
}
