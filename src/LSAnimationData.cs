using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// One animation of a model export: its layers and its length in animation time (1000 units
    /// a frame, as LSAnimator counts).
    /// </summary>
    public class LSAnimationData
    {
        public string AnimName;
        public bool loop;
        public int length;
        public List<LSAnimationLayerData> lstLayerData = new List<LSAnimationLayerData>();
    }
}
