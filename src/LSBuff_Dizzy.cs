/*
 * Stuns EntityLogic while the buff is active. OnEnter stops movement and plays the dizzy action
 * unless the entity is in its being-hit state, then disables all use keys. OnExit returns to Idle
 * only if the entity is still in the Dizzy state, and re-enables the keys.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_Dizzy : LSBuffComponent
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
            // During the being-hit state the dizzy action is not started, but the keys below are
            // still disabled.
            if (EntityLogic.Behavior.BeHitState == false)
            {
                //BUG同事设计眩晕要主动停下来
                EntityLogic.Transform.StopPhysicalTranslate();

                EntityLogic.Behavior.DoDizzyAction();
            }

            // OperationLimitComp is optional, so key locking is skipped when it is absent.
            if(EntityLogic.OperationLimitComp != null)
            {
                EntityLogic.OperationLimitComp.SetAllUseKeyEnable(false);
            }
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit()
        {
            // Leaves any other state alone, so a state entered since the stun is not cut short.
            if (EntityLogic.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Dizzy)
            {
                EntityLogic.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Idle);
            }

            if (EntityLogic.OperationLimitComp != null)
            {
                // Restores the keys that OnEnter turned off.
                EntityLogic.OperationLimitComp.SetAllUseKeyEnable(true);
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_Dizzy)
            {
                LSBuff_Dizzy otherT = other as LSBuff_Dizzy;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
