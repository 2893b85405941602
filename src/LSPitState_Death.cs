/*
 * Kills a pit entity. On entry it marks the entity dead, stops its motion and makes it
 * invulnerable. It plays the death sound and effect, removes its blocking attributes and sends a
 * pillar-disabled message with its BuddyID. A QuickMask death hides and disables it at once,
 * destroying it unless it is a character. Any other death plays "baozha_01", and dead flashing
 * starts only when that animation ends, if the behavior data enables it.
 */
using GameData;
using Vector3 = UnityEngine.Vector3;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSPitState_Death : LSEntityState_Death
    {
        public LSPitState_Death()
        {

        }
        public LSPitState_Death(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {

        }
        
        protected override void OnStateBegin(object[] parameter)
        {
            // Callers must pass the DeadType first; a null or empty parameter array throws here.
            var deadType = (DeadType)parameter[0];

            Parent.Attribute.DeathORAliveFlag = eDeathORAlive.Dead;

            bRender = false;
            bodyDeadflashing = false;
            Parent.Transform.StopPhysicalTranslate();
            Parent.GodComp.ForceSetGod(true);
            Parent.Audio.PlayDeadVoc();
            Parent.EffectVisual.PlayDeadEffect();

            if (deadType == DeadType.QuickMask)
            {
                Parent.SetRender(false);
                bodyDeadflashing = false;
                // flashTime is set only on the QuickMask path.
                flashTime = 60;
                if (!Parent.IsCharacter)
                    Parent.Destroy();
                Parent.SetRender(false);
                Parent.Enable = false;
                bDeading = true;
            }
            else
                Behavior.PlayAnim("baozha_01", 1000, false, "");

            Parent.Attribute.RemoveBlockAttr();
            Parent.ProcessMsg((int)ObjMessageType.CALSIUM_PILLAR_DISABLED_MSG, Parent.BuddyID);

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            UpdateBoyDeadFlash();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            if (Parent != null && Parent.GodComp != null)
            {
                // Invulnerability is cleared on exit, so whatever state follows can be hit again.
                Parent.GodComp.ForceSetGod(false);
            }
        }

        public override void OnAnimateEnd(string strName)
        {
            if (strName.Equals("baozha_01"))
            {
                // bodyDeadflashing stays false from entry until the explosion animation ends.
                bodyDeadflashing = Parent.BehaviorData.EnableDeadFlashing;
            }
        }
                
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSPitState_Death)
            {
                LSPitState_Death source = (other as LSPitState_Death);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
    }
}
