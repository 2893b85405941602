/*
 * Base class for per-copy logic: each lockstep update polls whether every player entity has
 * finished preloading, then calls OnAllPlayerLoadFinish once. Active resets the check so the next
 * copy runs it again.
 */
using System.Collections.Generic;
using libLockstep;
namespace BattleLogic
{
    public abstract class LSCopyLogic : LSBase
    {
        public int myTeamCamp;

        /// <summary>
        /// Set after the first successful check so the hook fires once per activation; only Active
        /// clears it.
        /// </summary>
        bool bAllCharacterFinished = false;
        public LSCopyLogic(LSGame game) : base(game)
        {
        }

        public virtual void UpdateLockstep()
        {
            if(bAllCharacterFinished)
            {
                return;
            }
            if (CheckAllPlayerLoadFinish())
            {
                bAllCharacterFinished = true;
                OnAllPlayerLoadFinish();
            }
        }

        public virtual void Active(int copyID)
        {
            bAllCharacterFinished = false;
        }

        public abstract void Deactive();

        private bool CheckAllPlayerLoadFinish()
        {
            List<LSEntity> entityList = game.Visual_EntityWorld.EntityCollection.Player;
            // A null player list counts as loaded, but an entity with no Preload object counts as
            // not loaded, so the check stays open.
            if (entityList == null)
                return true;
            for(int i = 0; i < entityList.Count; i++)
            {
                if (entityList[i].Preload == null)
                    return false;
                if (!entityList[i].Preload.PreLoadOK())
                    return false;
            }
            return true;
        }

        public virtual void OnAllPlayerLoadFinish()
        {
        }
    }
}
