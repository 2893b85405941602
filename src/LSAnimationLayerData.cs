using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>The keys of one box or point (named boxName) of an animation, in frame order.</summary>
    public class LSAnimationLayerData
    {
        public string boxName;
        public List<KeyFrame> frameList = new List<KeyFrame>();
    }
}
