/*
 * Holds the settings for turning on ghosting: how long each ghost lives and how often one spawns,
 * both in seconds, plus the style and effect kind. It is either built empty and filled field by
 * field, or copied from an action frame's ghosting data.
 */
namespace GameData
{
    /// <summary>
    /// 开启残影的参数（时间单位秒）。
    /// </summary>
    public class GhostingParam
    {
        /// <summary>每个残影存在的秒数。</summary>
        public float fLifeTime;
        /// <summary>生成残影的间隔秒数。</summary>
        public float fInterTime;
        public GhostringType ghostType;
        /// <summary>GhostingEffectType 的值。</summary>
        public int ghostingEffectType;

        public GhostingParam()
        {
        }

        /// <summary>
        /// 由动作帧上的残影配置生成。
        /// </summary>
        public GhostingParam(XplActTemplate.StructActTemplate.FrameData.ActingGhostingParam param)
        {
            fLifeTime = param.m_fLifeTime;
            fInterTime = param.m_fInterTime;
            ghostType = (GhostringType)param.m_nGhostType;
            ghostingEffectType = param.m_nGhostingEffectType;
        }
    }
}
