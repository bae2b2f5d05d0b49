namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 游戏第一次安装
     * */
    public class TGInstallBean: StatisticsBaseBean
    {

    }
}
