/*
 * Handles the enemy-destroyed show of a PvM copy. Entry takes the boss and an optional killer from
 * the parameters, makes every player invincible, stops input commands and the time clock, and
 * starts the destroy-animation UI with the killer; after 3 * FRAME_RATE frames OnUpdate sends
 * Trigger_CloseShow once. Leaving closes that UI and re-enables input.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    public class LSPvmCopyState_EnemyBreak : LSCopyState
    {
        private bool m_bIsActive;
        private int m_iSlowCameraTotalTime = 0;
        private LSEntity bossEntity;
        private LSEntity killBossEntity;

        public LSPvmCopyState_EnemyBreak(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            bossEntity = (LSEntity)parameter[0];
            // A null boss skips all of the setup below, including invincibility, the input lock
            // and resetting the countdown and flag.
            if (bossEntity == null) 
                return;
            // Without a second parameter killBossEntity keeps its previous value, null on first
            // use.
            if (parameter.Length > 1 && parameter[1] != null)
                killBossEntity = (LSEntity)parameter[1];

            m_iSlowCameraTotalTime = 3 * libLockstep.Config.FRAME_RATE;
            m_bIsActive = false;

            var listPlayer = game.Main_EntityWorld.EntityCollection.Player;
            if (listPlayer!=null)
            {
                for (int i = 0; i < listPlayer.Count; i++)
                {
                    if (listPlayer[i] != null && listPlayer[i].GodComp != null)
                        listPlayer[i].GodComp.ForceSetGod(true);
                }
            }

            game.EnableInputCommand = false;
            
            game.delegateStatic.EndTimeClock();
            
            Broadcast(DgMsgID.UGUI_EnemyDestroyAni_Start, "UIEnemyDestoryAniCtrl", (object)killBossEntity);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            
            Broadcast(DgMsgID.UGUI_Closed, "UIEnemyDestoryAniCtrl");
            game.EnableInputCommand = true;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_bIsActive)
                return;

            // With FRAME_RATE 20 the counter runs from 60 to 0 over 60 updates and the close
            // message goes out on the 61st; m_bIsActive then blocks any repeat.
            if (m_iSlowCameraTotalTime > 0)
            {
                m_iSlowCameraTotalTime--;
            }
            else
            {
                OnCameraAnimationEnd();
                m_bIsActive = true;
            }
        }

        private void OnCameraAnimationEnd()
        {
            game.ProcessGameMsg((LSEntityWorld)null, (int)LSGameState.LSGameEngineTrigger.Trigger_CloseShow);
        }
    }
}
