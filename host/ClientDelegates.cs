using System.Collections.Generic;
using BattleLogic;

namespace Host
{
    /// <summary>
    /// The game client's handlers of the game delegate's hooks (LSGameDelegate and its mode
    /// subclasses), as far as they act on the battle: the client sets them before the battle starts
    /// and the battle calls them. What a handler shows (panels, clocks on screen) is left out.
    /// </summary>
    public static class ClientDelegates
    {
        /// <summary>
        /// Sets the hooks the client sets for the game's mode (game.GameDelegate, made by
        /// InitGameDelegate): the fight clock and the settlement for every mode, and the mode's own.
        /// </summary>
        public static void Set(LSGame game)
        {
            LSGameDelegate gameDelegate = game.GameDelegate;
            // The fight clock on screen starts with the battle's own clock (LSDelegateStatic).
            gameDelegate.OnBeginFightClock += () => game.delegateStatic.BeginTimeClock();
            // At the end of a battle the client sends its settlement (C2GBattleInfoRequest) to the
            // battle server.
            gameDelegate.OnGameOver += result => game.delegateStatic.OnSendBattleInfo();

            LSDelegate_Practice practice = gameDelegate as LSDelegate_Practice;
            if (practice != null)
                practice.OnStopMonsterAi += stop => StopMonsterAi(game, stop);
        }

        /// <summary>
        /// The practice court's targets stand still while stopped: their AI is paused and their
        /// behaviour tree is off, as a practice target is made (LSPracticleChangeTarget).
        /// </summary>
        private static void StopMonsterAi(LSGame game, bool stop)
        {
            List<LSEntity> monsters = game.Main_EntityWorld.EntityCollection.Monsters;
            for (int i = 0; i < monsters.Count; i++)
            {
                monsters[i].AISystem.Pause = stop;
                LSBehaviorTree tree = monsters[i].GetComponent<LSBehaviorTree>();
                if (tree != null)
                    tree.SetEnable(!stop);
            }
        }
    }
}
