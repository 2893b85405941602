/*
 * Gives experience when a monster dies. The amount comes from the Moba3v3EntityExp table row for
 * the dead entity's TemplateID. The killer gets it if it is a character, and so does each other
 * player outside the dead entity's camp that stands within a configured distance of the corpse.
 * OnStart reads that distance and subscribes OnMonsterBeKilled on the Moba delegate, and OnStop
 * removes it.
 */
using GameData;
using System;
using System.Collections.Generic;
using Tableload;

namespace BattleLogic
{
    internal class LSGameEvent_killMonsterAddExp : LSGameEvent
    {
        /// <summary>
        /// The assist radius in the same units that LSVector.Distance returns, already scaled by
        /// 10000.
        /// </summary>
        int assist_allybuddy_range = 0;

        public LSGameEvent_killMonsterAddExp(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            if (events != null && events.Count == 1)
            {
                // The single parameter is multiplied by 10000, so "5" gives 50000. Values above
                // 214748 overflow int.
                assist_allybuddy_range = int.Parse(events[0]) * 10000;
                LSDelegate_Moba gameDelegate = game.GameDelegate as LSDelegate_Moba;
                if (gameDelegate != null)
                {
                    gameDelegate.OnMonsterBeKilled += OnMonsterBeKilled;
                }
            }
            else
            {
                throw new Exception("3v3 gameevent " + eventType + " start error");
            }
        }

        protected override void OnStop()
        {
            LSDelegate_Moba gameDelegate = game.GameDelegate as LSDelegate_Moba;
            if (gameDelegate != null)
            {
                gameDelegate.OnMonsterBeKilled -= OnMonsterBeKilled;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        void OnMonsterBeKilled(LSEntity dead, LSEntity killer)
        {
            if (dead == null || killer == null)
                return;
            StrucCTblMoba3v3EntityExp strucCTblMoba3v3EntityExp = tablemgr.Instance.g_oTblMoba3v3EntityExp.Get(dead.TemplateID);
            // Entities whose template has no exp row give no experience to anyone.
            if (strucCTblMoba3v3EntityExp == null)
                return;
            int assist_add_exp = strucCTblMoba3v3EntityExp.m_nexp;
            // The killer's share depends only on IsCharacter and on having a MobaUpgradeAttr; its
            // distance is not checked.
            if (killer.IsCharacter)
            {
                if (killer.MobaUpgradeAttr != null)
                    killer.MobaUpgradeAttr.ModifyExp(assist_add_exp);
            }
            //助攻的小伙伴：在范围内的非死亡单位阵营玩家可以获得经验加成
            List<LSEntity> entitys = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < entitys.Count; i++)
            {
                LSEntity e = entitys[i];
                // The killer is skipped here so it is not paid twice. Players in the dead entity's
                // own camp are skipped as well.
                if (e.BuddyID == killer.BuddyID)
                    continue;
                if (e.Camp == dead.Camp)
                    continue;
                // Only players strictly farther than the radius are excluded: at exactly 50000
                // away with a radius of 50000, the player still gets the exp.
                if (LSVector.Distance(e.Transform.Pos, dead.Transform.Pos) > assist_allybuddy_range)
                    continue;
                if (e.MobaUpgradeAttr != null)
                {
                    e.MobaUpgradeAttr.ModifyExp(assist_add_exp);
                }
            }
        }
    }
}
