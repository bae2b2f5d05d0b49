namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 游戏启动
     * */
    public class TGStartedBean: StatisticsBaseBean
    {
    }
}
