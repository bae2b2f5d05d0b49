namespace EvlaZo.Statistics.Model
{
    /**
     * 游戏操作使用次数
     * */
    public class TGApkUsedBean:ApkBean
    {
    }
}
