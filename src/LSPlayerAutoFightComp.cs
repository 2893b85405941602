/*
 * Turns the owning player's AI on and off for auto-fight through lockstep commands. OnSendCmd
 * queues an ex_AutoFight command. OnCommand, registered for the entity's seat on attach, applies
 * that command to the flag and to the AI. During auto-fight, a move command with a positive angle
 * hands control back to the player. Update then counts idle frames and turns the AI back on after
 * TIMEOUT frames, but only while auto-fight is on and the component is not paused by Deactive.
 */
using DeepCopy;
using GameData;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 自动战斗组件
    /// </summary>
    [Snapshot]
    public partial class LSPlayerAutoFightComp : LSLogicComponent
    {
        /// <summary>
        /// 是否开启自动攻击
        /// </summary>
        private bool m_bAutoFight = false;
        public bool AutoFight
        {
            get { return m_bAutoFight; }
            set { m_bAutoFight = value; }
        }
        /// <summary>
        /// Half of LS_FRAME_RATE, for example 15 frames at a rate of 30.
        /// </summary>
        private readonly int TIMEOUT = LSDefine.LS_FRAME_RATE / 2;

        private int m_timeLeft = 0;
        public void ResetTime()
        {
            m_timeLeft = TIMEOUT;
        }

        /// <summary>
        /// 暂停功能
        /// </summary>
        private bool pause = true;
        public bool Pause
        {
            get { return pause; }
            set { pause = value; }
        }


        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            m_bAutoFight = false;
            m_timeLeft = TIMEOUT;
        }



        /// <summary>
        /// 从池中拿出来的时候进行初始化
        /// </summary>
        public override void InitOnGetFromPool(object obj)
        {
            m_bAutoFight = false;
            m_timeLeft = TIMEOUT;
            pause = true;
        }
        /// <summary>
        /// 注销
        /// </summary>
        public override void ResetOnRecycleByPool()
        {

        }
        /// <summary>
        /// PostInit
        /// </summary>
        public override void PostInit()
        {
            base.PostInit();
        }
        /// <summary>
        /// 逻辑帧的Update
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (!m_bAutoFight)
                return;

            // The component starts paused after Init or pool reuse, so nothing happens until
            // Active is called.
            if (pause)
                return;
            // Counting runs only while the AI is off and not paused and the player is idle. A
            // non-idle frame leaves the counter as it is instead of resetting it.
            if (Parent.AISystem.GetEnableAI() || Parent.AISystem.Pause)
                return;
            if (!Parent.Behavior.IsIdle())
                return;

            // With TIMEOUT 15, the AI turns back on at the 15th idle frame. The counter is not
            // reset here; only ResetTime, Deactive or a move command restart it.
            m_timeLeft--;
            if (m_timeLeft > 0)
                return;

            Parent.AISystem.SetEnableAI(true);
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();

            // A negative seat index throws, here and in DetachFromWorld.
            if (Parent.SeatIndex >= 0)
            {
                Parent.EntityWorld.CommandManager.RegistCommandHandler(
                    Parent.SeatIndex,
                    OnCommand);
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
                Parent.EntityWorld.CommandManager.UnregisterCommandHandler(
                    Parent.SeatIndex,
                    OnCommand);
            }
            else
            {
                throw new System.Exception("seat index invalid");
            }
        }
        /// <summary>
        /// 启用自动战斗功能
        /// </summary>
        public void Active()
        {
            pause = false;
        }
        /// <summary>
        /// 禁用自动战斗功能
        /// </summary>
        public void Deactive()
        {
            pause = true;
            ResetTime();
        }

        public void OnSendCmd(ushort enable)
        {
            Command autoFightCmd = new Command();
            autoFightCmd.type = (byte)(eCommandType.ex_AutoFight);
            autoFightCmd.input = enable;
            game.lsFramework.InputCommand(autoFightCmd, true, false, false);
        }

        private void OnCommand(Command cmd)
        {
            if (cmd.type == (byte)(eCommandType.ex_AutoFight))
            {
                // Any positive input enables auto-fight and zero disables it, and the AI follows
                // the flag immediately.
                m_bAutoFight = (cmd.input > 0 ? true : false);
                Parent.AISystem.SetEnableAI(m_bAutoFight);
                return;
            }

            // Player movement while the AI runs takes over: the AI is switched off and the idle
            // countdown restarts. A move with angle 0 does not count.
            if (m_bAutoFight && !Parent.AISystem.Pause && cmd.type == (byte)(eCommandType.Move) && cmd.moveAngle > 0)
            {
                Parent.AISystem.SetEnableAI(false);
                m_timeLeft = TIMEOUT;
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSPlayerAutoFightComp)
            {
                var otherT = other as LSPlayerAutoFightComp;
                // Only the timer, the flag and the pause state are copied; TIMEOUT is readonly and
                // fixed at construction.
                this.m_timeLeft = otherT.m_timeLeft;
                this.m_bAutoFight = otherT.m_bAutoFight;
                this.pause = otherT.pause;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        partial void Overwrite_Custom(LSComponent other);
    }
}
