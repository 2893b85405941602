/*
 * Keeps a placed launcher still until it fires its children and later expires. On entry it stops
 * motion. Each frame it counts lay time, destroying the entity at m_nLayTime. It launches the
 * children once, either at m_nLayWaitLaunchTime or when a no-physical-translate-finished event
 * arrives. Attack and hit notifications go to an empty handler and have no effect here.
 */
using libLockstep;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_Laying : LSEntityState
    {
        private int accLayTime = 0;

        /// <summary>
        /// Ensures the children launch only once per entry, whether the timer or the event fires
        /// first.
        /// </summary>
        private bool launchFinished = false;

        public LSMissileLauncherState_Laying() { }
        public LSMissileLauncherState_Laying(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            RegisterMsg<LSHitContext>((int)LSEventID.eEntityEvent_OnAttackSucNotify, OnAttackSuc);
            RegisterMsg<LSHitContext>((int)LSEventID.eEntityEvent_OnHitSucNotify, OnAttackSuc);
            RegisterMsg((int)LSEventID.eEntityEvent_LaunchNoPhysicalTranslateFinished, OnHit);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            Parent.Transform.StopPhysicalTranslate();
            accLayTime = 0;

            launchFinished = false;
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            accLayTime++;

            // The destroy check runs before the launch check and resets accLayTime. If the destroy
            // fires first, the following launch check passes only when m_nLayWaitLaunchTime is 0
            // or less.
            if (accLayTime >= (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_nLayTime)
            {
                Parent.Destroy();
                accLayTime = 0;
            }

            if (accLayTime >= (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_nLayWaitLaunchTime)
            {
                FinishLaying();
            }
        }


        public void OnHit()
        {
            FinishLaying();
        }


        public void OnAttackSuc(LSHitContext context)
        {
        }

        /// <summary>
        /// The visual is hidden before launching, and the flag makes later calls from the timer or
        /// the event do nothing.
        /// </summary>
        private void FinishLaying()
        {
            if (!launchFinished)
            {
                Parent.Visual.SetActive(false);

                (Parent.Behavior as LSMissileLauncherBehavior).LaunchChildMissiles();

                launchFinished = true;
            }
        }

        public override void Overwrite(LSState other) 
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissileLauncherState_Laying)
            {
                var source = other as LSMissileLauncherState_Laying;

                accLayTime = source.accLayTime;
                launchFinished = source.launchFinished;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
