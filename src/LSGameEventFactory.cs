/*
 * Turns a configured event type string into a new instance of the matching LSGameEvent subclass,
 * bound to the given game.
 */
namespace BattleLogic
{
    class LSGameEventFactory
    {
        /// <summary>
        /// Matching is exact and case-sensitive, and an unknown type returns null, so the caller
        /// must check the result before calling Start. The type is not stored here: Start takes it
        /// again from the first element of its list.
        /// </summary>
        public static LSGameEvent CreateGameEvent(LSGame game, string type)
        {
            LSGameEvent e = null;

            switch(type)
            {
                case "acc_kill_buddys_addbuff":
                    e = new LSGameEvent_AccKillBuddysAddBuff(game);
                    break;
                case "kill_buddy_addbuff":
                    e = new LSGameEvent_KillbuddyAddBuff(game);
                    break;
                case "team_acc_kill_buddys_addbuff":
                    e = new LSGameEvent_TeamAccKillBuddysAddBuff(game);
                    break;
                case "team_kill_turret_addbuff":
                    e = new LSGameEvent_TeamKillTurretAddBuff(game);
                    break;
                // The three copy-item types each create a different handler: death drops, item use
                // and spawning.
                case "dead_drop_copyitem":
                    e = new LSGameEvent_BuddyDeadDropItem(game);
                    break;
                case "use_drop_copyitem":
                    e = new LSGameEvent_UseDropCopyItem(game);
                    break;
                case "spawned_drop_copyitem":
                    e = new LSGameEvent_SpawnedDropCopyItem(game);
                    break;
                case "unlock_skill":
                    e = new LSGameEvent_UnlockSkill(game);
                    break;
                case "acc_time_buddys_addbuff":
                    e = new LSGameEvent_AccTimeBuddysAddBuff(game);
                    break;
                case "acc_time_buddys_addexp":
                    e = new LSGameEvent_AccTimeBuddysAddExp(game);
                    break;
                case "kill_monster_addexp":
                    e = new LSGameEvent_killMonsterAddExp(game);
                    break;
                case "kill_buddy_addexp":
                    e = new LSGameEvent_KillBuddyAddExp(game);
                    break;
                case "buddys_upgrade":
                    e = new LSGameEvent_BuddysUpgrade(game);
                    break;
            }

            return e;
        }
    }
}
