/*
 * Downed state that waits for a revive, built on the death state. A phase machine runs inside it.
 * Entry shows a soul effect and broadcasts MsgAvatarDie. After 700 ms a second soul effect starts
 * shrinking over the configured wait while the spot is registered for ground picking, and if the
 * wait runs out the soul dissolves and the entity is moved far away. Revive start, failure and
 * success messages switch phases and rebroadcast MsgAvatarDie with false, true and false
 * respectively. After a success, the end of the get-up acting returns the entity to Idle.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSEntityState_WaitRevive : LSEntityState_Death
    {
        /// <summary>
        /// Phases: UpdateCheckState advances only eStart and eHandle; the other phases are entered
        /// through the message handlers or the dissolve timeout.
        /// </summary>
        enum eReviveState
        {
            eNone = 0,
            eStart,
            eHandle,
            eReviveStart,
            eReviveSuccess,
            eDissolve,
        }
        private eReviveState curState;
        private int timer;
        private int soulHandleTime;
        /// <summary>
        /// Soul effect from the handle phase; its scale shrinks each frame, and it is stopped on
        /// success or dissolve.
        /// </summary>
        private AbstractVisual.EffectPlayer effectPlayer;
        /// <summary>
        /// Position registered with the ground pick manager, kept so that the same position is used
        /// on removal.
        /// </summary>
        private LSVector targetPos;

        public LSEntityState_WaitRevive()
        {

        }
        public LSEntityState_WaitRevive(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
            // Handlers are registered in the constructor rather than in OnStateInit.
            RegisterMsg((int)(LSMsgID.MsgReviveStart), OnEventReviveStart);
            RegisterMsg((int)(LSMsgID.MsgReviveFailure), OnEventReviveFailure);
            RegisterMsg((int)(LSMsgID.MsgReviveSuccess), OnEventReviveSuccess);

            // Wait time in frames; for example, 10 seconds at 20 frames per second gives 200.
            soulHandleTime = GameData.DataLayer.Instance.miscData.ReviveTeamMateWaitTime * libLockstep.Config.FRAME_RATE;
        }
        protected override void OnStateInit()
        {
            base.OnStateInit();
            curState = eReviveState.eNone;
        }
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // The first parameter must be a bool; it later picks which get-up acting plays.
            hitBack = (bool)parameter[0];

            EnterStartState();

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            UpdateCheckState();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        /// <summary>
        /// Empty override, so animation ends do not drive this state.
        /// </summary>
        public override void OnAnimateEnd(string strName)
        {

        }
        /// <summary>
        /// When the get-up acting ends after a successful revive, the entity stands in Idle, back in play (PoseIdle
        /// takes no input).
        /// </summary>
        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            // Acts only after a successful revive; other acting ends change nothing here.
            if (curState == eReviveState.eReviveSuccess)
            {
                Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Idle);
            }
        }

        void EnterStartState()
        {
            curState = eReviveState.eStart;
            timer = 0;

            LVector3 pos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos) + LVector3.up;
            // Effect spawned one unit above the entity.
            AbstractVisual.EffectManager.Instance().ActiveEffect("EFF_common_fuhuo_hun_01", Parent, ref pos, false, true);

            if (Parent.PlayerGUID == Parent.EntityWorld.EntitySelf.PlayerGUID)
            {
                //队友死亡不进行子弹时间
            }
            // Broadcast with true when the start phase is entered.
            this.Broadcast<LSEntity, bool>(DgMsgID.MsgAvatarDie, Parent, true);

        }

        void EnterHandleState()
        {
            curState = eReviveState.eHandle;

            LVector3 pos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos) + LVector3.up*1.3f;
            effectPlayer = AbstractVisual.EffectManager.Instance().ActiveEffect("EFF_common_fuhuo_hun_02", Parent, ref pos, false, true);
            targetPos = Parent.Transform.Pos;
            game.GroundPickManager.AddGroundEntity(Parent, targetPos, 3, 3);
        }

        void EnterReviveStart()
        {
            curState = eReviveState.eReviveStart;
            LVector3 pos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos);
            AbstractVisual.EffectManager.Instance().ActiveEffect("EFF_common_fuhuo_hun_03", Parent, ref pos, false, true);
        }

        void EnterReviveEnd()
        {
            if (effectPlayer != null)
                effectPlayer.Stop();
            curState = eReviveState.eReviveSuccess;
            LVector3 pos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos);
            AbstractVisual.EffectManager.Instance().ActiveEffect("EFF_common_fuhuo_hun_05", Parent, ref pos, false, true);
            Parent.Visual.ShowReviveEffect();
            game.GroundPickManager.RemoveGroundEntity(Parent, targetPos, 2, 2);
            Parent.Behavior.PlayActiveActing(hitBack ? "FuHuoQiShen_01" : "FuHuoQiShen", false);
        }

        void EnterDissolveState()
        {
            if (effectPlayer != null)
                effectPlayer.Stop();
            curState = eReviveState.eDissolve;
            LVector3 pos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos)+LVector3.up;
            AbstractVisual.EffectManager.Instance().ActiveEffect("EFF_common_fuhuo_hun_04", Parent, ref pos, false, true);
            game.GroundPickManager.RemoveGroundEntity(Parent, targetPos, 2, 2);

            // Moves the entity far along x, with the flag argument set to true.
            Parent.Transform.SetPos(new LSVector(10000000, 0, 0), true);

            // For the local player's own entity only, the camera is pointed at the current entity
            // of an alive team, if one exists.
            if (Parent.PlayerGUID == Parent.EntityWorld.EntitySelf.PlayerGUID)
            {
                //队友死亡不进行子弹时间，所以结束也不用

                //相机回中
                var temp = this.Parent.EntityWorld.PlayerTeamManager.GetAliveTeamInAllyTeams();
                if (temp != null && temp.CurEntity != null)
                {
                    LSSingleton<CameraManager>.Instance.SetCameraTarget(temp.CurEntity.Visual.MainObj);
                }
            }
            this.Broadcast<LSEntity, bool>(DgMsgID.MsgAvatarDie, Parent, false);
        }




        void UpdateCheckState()
        {

            switch (curState)
            {
                case eReviveState.eStart:
                    timer++;
                    // For example, at 20 frames per second 700 ms is 14 frames.
                    if (timer >= LSDefine.MilliSecondToFrame(700))//avatar死亡表演之后进行重生表演
                    {
                        timer = 0;
                        EnterHandleState();
                    }
                    break;

                case eReviveState.eHandle:
                    // UpdateHandleState runs before the increment, so the first handle frame uses
                    // timer 0 and full size.
                    UpdateHandleState();
                    timer++;
                    if (timer >= soulHandleTime)
                    {
                        timer = 0;
                        EnterDissolveState();
                    }
                    break;

            }
        }

        void UpdateHandleState()
        {
            if(effectPlayer != null)
            {
                int tempTimer = soulHandleTime - timer;
                // Scale falls linearly from 1.0 to 0.3 over the wait; for example, with
                // soulHandleTime 200 and timer 100 the scale is 100/200*0.7+0.3 = 0.65.
                float scale = ((float)tempTimer / (float)soulHandleTime) * 0.7f + 0.3f;
                effectPlayer.SetScale(scale);
            }
        }

        void OnEventReviveStart()
        {
            EnterReviveStart();
            this.Broadcast<LSEntity, bool>(DgMsgID.MsgAvatarDie, Parent, false);
        }

        void OnEventReviveFailure()
        {
            // Failure returns to the handle phase without resetting timer, so the dissolve
            // countdown continues from where it was.
            curState = eReviveState.eHandle;
            this.Broadcast<LSEntity, bool>(DgMsgID.MsgAvatarDie, Parent, true);
        }

        void OnEventReviveSuccess()
        {
            EnterReviveEnd();
            this.Broadcast<LSEntity, bool>(DgMsgID.MsgAvatarDie, Parent, false);
        }
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSEntityState_WaitRevive)
            {
                LSEntityState_WaitRevive o = other as LSEntityState_WaitRevive;
                curState = o.curState;
                timer = o.timer;
                soulHandleTime = o.soulHandleTime;
                targetPos = targetPos.Overwrite(o.targetPos);
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
