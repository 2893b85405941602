/*
 * End state for a dropped item. On entry it plays the template's drop effect at the item's
 * position and the drop sound, then destroys the entity straight away, so the state has no
 * per-frame work.
 */
using GameData;
using DeepCopy;
namespace BattleLogic
{
    [Snapshot]
    public class LSDropedItem_Dissolve : LSEntityMainState
    {
        public LSDropedItem_Dissolve() : base()
        {
        }
        public LSDropedItem_Dissolve(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // The behaviour is fetched as a component and cast. It must be an LSDropedItemBehavior
            // to supply the template.
            LSDropedItemBehavior entityBehavior = Parent.GetComponent<LSBehavior>() as LSDropedItemBehavior;
            LVector3 pos = GameData.LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos);
            AbstractVisual.EffectManager.Instance().ActiveEffect(entityBehavior.m_dataDropedTpl.strDropEffID, Parent, ref pos);
            Parent.Audio.PlayAudioByID(entityBehavior.m_dataDropedTpl.strDropSoundID, true);            
            // Destroy comes last, so the effect and the audio are started while the entity and its
            // position are still valid.
            Parent.Destroy();
        }
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSDropedItem_Dissolve)
            {
                LSDropedItem_Dissolve overValue = other as LSDropedItem_Dissolve;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
