using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// 屏幕外（全屏）特效消息：开始或结束播放一组特效。
    /// </summary>
    public class OutScreenEff
    {
        /// <summary>true 开始播放，false 结束。</summary>
        public bool bStart;
        public List<SEffectPlay> listEffect;
    }
}
