/*
 * Main play phase of a MOBA scene, entered from the ready state once its countdown reaches zero.
 * On begin it asks the presentation side, through LSDelegate_Moba, to enable player AI and show
 * the fight panel, then prepares every player entity. Init, end and update add nothing beyond the
 * base state.
 */
using GameData;

namespace BattleLogic
{
    public class LSMobaScene_Normal : LSState
    {
        public LSMobaScene_Normal(LSGame game, int stateid, LSState parent)
                : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // The MOBA-specific callbacks are members of LSDelegate_Moba, so the game's delegate
            // is cast to that type.
            LSDelegate_Moba gameDelegate = game.GameDelegate as LSDelegate_Moba;
            if (gameDelegate.OnEnablePlayerAI != null)
            {
                // Passing true asks handlers to start player AI now that play has begun.
                gameDelegate.OnEnablePlayerAI(true);
            }

            if (gameDelegate.OnShowMobaFightPanel != null)
            {
                gameDelegate.OnShowMobaFightPanel();
            }

            // Each player gets IsSameDir turned on and its CommandLostComp activated once per
            // entry into this state.
            var playes = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < playes.Count; i++)
            {
                playes[i].BehaviorData.IsSameDir = true;
                playes[i].CommandLostComp.Active();
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            LSMobaScene_Normal otherState = null;
            if (other is LSMobaScene_Normal)
            {
                otherState = (other as LSMobaScene_Normal);
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
