/*
 * Runs a frame-based revive countdown for a player and restores the entity when the countdown
 * ends. StartReviveCountdown looks up the wait in seconds for the current revive count, converts
 * it to frames and increments the count. Update ticks the countdown down and calls Revive when it
 * reaches zero, and game over cancels it by zeroing the frame counter. Revive makes the entity
 * alive and visible, refills health and team energy, moves it to its camp's born position and
 * notifies OnEntityRevive listeners.
 */
using System;
using DeepCopy;
using GameData;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 单机addon的复活流程
    /// </summary>
    [Snapshot]
    public partial class LSPlayerReviveComp : LSLogicComponent
    {
        public delegate void Delegate_OnEntityRevive(LSEntity e); 
        public Delegate_OnEntityRevive OnEntityRevive;

        /// <summary>
        /// 复活次数
        /// </summary>
        private int reviveAccTimes = 0;
        /// <summary>
        /// 剩余复活时间，逻辑帧数
        /// </summary>
        private int reviveElapseTime = 0;
        /// <summary>
        /// 本次复活的长度，秒
        /// </summary>
        private int reviveWaitTime = 0;

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
        }

        public override void InitOnGetFromPool(object obj)
        {
            reviveAccTimes = 0;
            reviveElapseTime = 0;
            reviveWaitTime = 0;
        }

        /// <summary>
        /// Only the listener is cleared here; the counters are reset when the component is taken
        /// from the pool.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            OnEntityRevive = null;
        }

        public override void PostInit()
        {
            base.PostInit();
        }

        public override void Update()
        {
            base.Update();
            UpdateReviveCountdown();
        }

        public override void Destroy()
        {
            base.Destroy();
            OnEntityRevive = null;
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();

            // Subscribes to game over only when the seat index is valid. A negative index throws
            // here and in DetachFromWorld.
            if (Parent.SeatIndex >= 0)
            {
                game.GameDelegate.OnGameOver += OnGameOver;
            }
            else
            {
                throw new System.Exception("seat index invalid");
            }
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();

            if (Parent.SeatIndex >= 0)
            {
                game.GameDelegate.OnGameOver -= OnGameOver;
            }
            else
            {
                throw new System.Exception("seat index invalid");
            }

            OnEntityRevive = null;
        }

        private void OnGameOver(LSGame.GameOverResult result)
        {
            // 游戏结束停止复活倒计时
            reviveElapseTime = 0;
        }

        /// <summary>
        /// 执行复活流程
        /// </summary>
        public void Revive()
        {
            // 通用复活流程
            // 死亡状态切换
            Parent.Attribute.DeathORAliveFlag = eDeathORAlive.Alive;
            Parent.Behavior.StateMain.GotoSubState((int)(LSEntityStateType.Move));
            Parent.CountProtectComp.SetProtectTime(60, false);
            // Turns off forced god mode, enables the entity and shows it again.
            Parent.GodComp.ForceSetGod(false);
            Parent.Enable = true;
            Parent.SetRender(true);

            //回满血量和能量
            Parent.Attribute.SetCurHp(Parent.Attribute.GetAttr(AttrID.MaxHp));
            Parent.Attribute.teamAttr.TeamCurEnergy = Parent.Attribute.teamAttr.teamMaxEnergy;

            //加载复活的特效
            Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(DataLayer.Instance.gameConfigData.m_nStandUpAlphaTwinkleID, Parent, 0, 60);

            //加载出生点位置
            var bornPos = game.CurScene.GetNamePositionInfo((eCampKind)Parent.Camp, Parent.TeamID);
            // Without a born position for the camp and team, the entity revives where it stands.
            if (bornPos != null)
            {
                Parent.Transform.SetPos(bornPos.vecPos, true);
                Parent.Transform.FaceRight = bornPos.bFaceRight;
            }

            //复活角色表现
            if (OnEntityRevive != null)
            {
                // Listeners run after the position is set, so they see the entity at its born
                // position.
                OnEntityRevive(Parent);
            }

            // The camera follows the entity only when it is the local player.
            if (Parent.IsLocalPlayer)
                CameraManager.Instance.SetCameraTarget(Parent.Visual.MainObj);
        }

        public void StartReviveCountdown()
        {
            // The wait depends on how many revives have already happened, and the first call uses
            // count 0. Example: a wait of 5 seconds at a FRAME_RATE of 30 gives 150 frames.
            reviveWaitTime = DataLayer.Instance.gameConfigData.GetMobaReviveWaitTime(reviveAccTimes);
            reviveElapseTime = reviveWaitTime * Config.FRAME_RATE;
            ++reviveAccTimes;
        }

        public int GetReviveWaitTime()
        {
            return reviveWaitTime;
        }

        /// <summary>
        /// 倒数计时
        /// </summary>
        private void UpdateReviveCountdown()
        {
            // A counter of 0 means no countdown is running. Revive runs once, on the frame where
            // the counter drops from 1 to 0.
            if(reviveElapseTime <= 0)
                return;
            --reviveElapseTime;
            if(reviveElapseTime > 0)
                return;
            // 倒计时结束
            reviveElapseTime = 0;
            Revive();
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSPlayerReviveComp)
            {
                var otherT = other as LSPlayerReviveComp;
                // All three counters are copied, so a countdown in progress carries over with its
                // remaining frames.
                this.reviveAccTimes = otherT.reviveAccTimes;
                this.reviveElapseTime = otherT.reviveElapseTime;
                this.reviveWaitTime = otherT.reviveWaitTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        partial void Overwrite_Custom(LSComponent other);
    }
}
