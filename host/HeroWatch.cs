using System;
using System.Collections.Generic;
using System.Text;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// What the player sees of the own hero while the battle runs: after each frame, a line when its
    /// state, the acting (and animation) it plays, its copy items, the items lying on the ground or
    /// its auto fight change, with its position and HP, and a line when another entity's HP changes.
    /// It also stands for the client's auto-fight button.
    /// </summary>
    public class HeroWatch
    {
        /// <summary>The script word that presses the auto-fight button.</summary>
        public const string AUTO_FIGHT = "AutoFight";

        private string m_lastSeen;
        private readonly Dictionary<long, long> m_lastHp = new Dictionary<long, long>();

        /// <summary>
        /// The client's auto-fight button: it asks for auto fight on when it is off and off when it is
        /// on, through LSPlayerAutoFightComp.OnSendCmd (a lockstep command for the next frame).
        /// </summary>
        public static void PressAutoFight(LSGame game)
        {
            LSEntity hero = game.Main_EntityWorld.EntitySelf;
            if (hero == null || hero.PlayerAutoFightComp == null)
                return;
            hero.PlayerAutoFightComp.OnSendCmd((ushort)(hero.PlayerAutoFightComp.AutoFight ? 0 : 1));
        }

        public void Update(LSGame game)
        {
            LSEntity hero = game.Main_EntityWorld.EntitySelf;
            if (hero == null || hero.Behavior == null || hero.Behavior.StateMain == null)
                return;
            LSState state = hero.Behavior.StateMain.CurSubState;
            EntityActing acting = hero.BehaviorData.CurActing;
            string seen = string.Format("state {0} (id {1}) acting {2} | items [{3}] ground [{4}] | auto fight {5}, AI {6}",
                state != null ? state.GetType().Name : "-", state != null ? state.StateID.ToString() : "-",
                acting != null && !acting.IsFinish ? acting.ActingName + "/" + acting.CurAnimationName : "-",
                CopyItems(game, hero), GroundItems(game), OnOff(hero.PlayerAutoFightComp != null && hero.PlayerAutoFightComp.AutoFight),
                OnOff(hero.AISystem != null && hero.AISystem.GetEnableAI()));
            if (seen != m_lastSeen)
            {
                m_lastSeen = seen;
                Console.WriteLine("[frame {0}] hero {1} at {2} HP {3}/{4}", game.GameModel.CurFrameIndex, seen,
                    hero.Transform.Pos, hero.Attribute.GetHp(), hero.Attribute.GetMaxHP());
            }
            foreach (LSEntity entity in game.Main_EntityWorld.EntityManager.GetEntityList())
            {
                if (entity == hero || entity.Attribute == null)
                    continue;
                long hp = entity.Attribute.GetHp();
                long last;
                if (m_lastHp.TryGetValue(entity.BuddyID, out last) && last != hp)
                    Console.WriteLine("[frame {0}] entity {1} template {2}: HP {3} -> {4}/{5}", game.GameModel.CurFrameIndex,
                        entity.BuddyID, entity.TemplateID, last, hp, entity.Attribute.GetMaxHP());
                m_lastHp[entity.BuddyID] = hp;
            }
        }

        private static string OnOff(bool on)
        {
            return on ? "on" : "off";
        }

        private static string CopyItems(LSGame game, LSEntity hero)
        {
            List<BattleCopyItem> items = game.battleDataLayer.mCopyItemDynaData.GetCopyMagicList(hero.PlayerGUID);
            StringBuilder text = new StringBuilder();
            for (int i = 0; items != null && i < items.Count; i++)
                text.AppendFormat("{0}{1} {2} x{3}", i > 0 ? ", " : "", items[i].m_nItemID, items[i].m_strName, items[i].pCount);
            return text.ToString();
        }

        private static string GroundItems(LSGame game)
        {
            List<LSEntity> drops = game.Main_EntityWorld.EntityCollection.DropedItems;
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < drops.Count; i++)
                text.AppendFormat("{0}{1} at {2}", i > 0 ? ", " : "", drops[i].TemplateID, drops[i].Transform.Pos);
            return text.ToString();
        }
    }
}
