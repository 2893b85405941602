/*
 * A predict-side adsorb component whose Update does nothing; Overwrite copies from another
 * component once, running the base copy before Overwrite_Custom.
 */
using GameData;
using UnityEngine;
namespace BattleLogic
{
    public class LSPredictAdsorbComp : LSAdsorbComp
    {
        public override void Update()
        {

        }
        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return;
            if (other is LSPredictAdsorbComp)
            {
                LSPredictAdsorbComp otherObj = other as LSPredictAdsorbComp;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
