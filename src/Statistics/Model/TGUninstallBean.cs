namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 游戏卸载
     * */
    public class TGUninstallBean:StatisticsBaseBean
    {
    }
}
