namespace GameData
{
    /// <summary>
    /// 配置的随机向量范围：每个分量在 [vecMin, vecMax) 内随机（逻辑单位，见 GameDataExtension.GetRandomVector3）。
    /// </summary>
    public class RandomVector3
    {
        public LVector3 vecMin;
        public LVector3 vecMax;
    }
}
