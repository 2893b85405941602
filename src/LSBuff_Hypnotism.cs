/*
 * Puts EntityLogic to sleep while the buff is active. OnEnter moves it to the Sleep sub-state and
 * sets InSleeping. Any hit destroys the parent buff. OnExit clears the flag and returns the entity
 * to Idle only if it is still asleep.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 催眠
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_Hypnotism : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
            // The Sleep state is passed the argument "Dizzy".
            EntityLogic.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Sleep, new object[] { "Dizzy"});
            EntityLogic.Behavior.InSleeping = true;
        }

        public override void OnBeHit(LSHitContext context)
        {
            // Being hit ends the sleep by destroying the whole parent buff.
            Parent.Destroy();
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit()
        {
            // The flag is cleared before the state check, whatever state the entity is in.
            EntityLogic.Behavior.InSleeping = false;
            // Leaves any state other than Sleep alone.
            if (EntityLogic.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Sleep)
                EntityLogic.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Idle);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_Hypnotism)
            {
                LSBuff_Hypnotism otherT = other as LSBuff_Hypnotism;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
