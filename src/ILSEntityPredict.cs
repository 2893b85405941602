namespace BattleLogic
{
    /// <summary>
    /// 定义一个predictEntity必要的接口
    /// </summary>
    public interface ILSEntityPredict
    {
        //将每帧的逻辑数据覆盖到主世界的，预测实体上
        //主要是在回滚到之前的某帧，需要将该快照数据恢复到当前预测实体上
        void OverrideData(object data);
    }
}
