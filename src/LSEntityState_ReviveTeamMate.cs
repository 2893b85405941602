/*
 * Channelled revive of a teammate. Entry takes the target entity from the first parameter, gives
 * the reviver three seconds of protection and plays the FuHuoDuiYou acting. Each update counts one
 * frame. Once the count reaches the configured time, the local player's instance reports success
 * for the target, and the entity returns to Idle.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSEntityState_ReviveTeamMate : LSEntityState
    {
        private LSEntity m_Target;
        private int timer;
        private int needTime;

        public LSEntityState_ReviveTeamMate()
        {
        }
        public LSEntityState_ReviveTeamMate(LSGame game, int stateid, LSState parent) : base(game, stateid, parent, null)
        {
            // Revive time in frames, read only here in the constructor; for example, 3 seconds at
            // 20 frames per second gives 60.
            needTime = GameData.DataLayer.Instance.miscData.ReviveTeamMateNeedTime * libLockstep.Config.FRAME_RATE;
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // A first parameter that is not an entity leaves the target null; an empty array
            // throws.
            LSEntity target = parameter[0] as LSEntity;
            m_Target = target;
            timer = 0;
            Parent.CountProtectComp.SetProtectTime(LSDefine.TimeToFrame(3));
            Parent.Behavior.PlayActiveActing("FuHuoDuiYou", false);          
            
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            CheckHelpReviveSuccess();
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            m_Target = null;
        }
        /// <summary>
        /// 检查读条是否完成
        /// </summary>
        void CheckHelpReviveSuccess()
        {
            // timer is reset on state begin, so each attempt counts from zero.
            timer++;
            if (timer >= needTime)
            {
                timer = 0;
                // Only the local player's instance sends the success report, while every instance
                // switches to Idle.
                if(Parent.IsLocalPlayer)
                {
                    Parent.TeamReviveComp.OnSendHelpReviveSuccess(m_Target);
                }
                Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Idle);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSEntityState_ReviveTeamMate)
            {
                LSEntityState_ReviveTeamMate o = other as LSEntityState_ReviveTeamMate;
                // The target reference is resolved through SnapshotHelper rather than assigned
                // directly.
                m_Target = SnapshotHelper.Overwrite_LSEntity(m_Target, o.m_Target);
                timer = o.timer;
                needTime = o.needTime;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
