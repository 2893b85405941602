using System;
using System.Collections.Generic;
using System.Text;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// What the client would draw of a battle, as text after each frame: a line when the own hero's state,
    /// the acting (and animation) it plays, its copy items, the items lying on the ground or its auto fight
    /// change, with its position and HP; each missile and launcher with its flight state and position while
    /// it is in the world and the frame it is gone; each HP change of the other entities; and the buffs an
    /// entity carries with what they act on; another hero's state and acting, and each hero's position on
    /// each frame it moves while not walking; where each AI's intention stands and a boss's rage.
    /// It also stands for the client's auto-fight button.
    /// </summary>
    public class BattleWatch
    {
        /// <summary>The script word that presses the auto-fight button.</summary>
        public const string AUTO_FIGHT = "AutoFight";

        private string m_lastSeen;
        private readonly Dictionary<long, string> m_missiles = new Dictionary<long, string>();
        private readonly Dictionary<long, long> m_hp = new Dictionary<long, long>();
        private readonly Dictionary<long, string> m_buffs = new Dictionary<long, string>();
        private readonly Dictionary<long, string> m_ai = new Dictionary<long, string>();
        private readonly Dictionary<long, string> m_heroState = new Dictionary<long, string>();
        private readonly Dictionary<long, LSVector> m_heroPos = new Dictionary<long, LSVector>();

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

        public void Frame(LSGame game)
        {
            int frame = game.GameModel.CurFrameIndex;
            LSEntity hero = game.Main_EntityWorld.EntitySelf;
            if (hero != null && hero.Behavior != null && hero.Behavior.StateMain != null)
                WatchHero(game, hero, frame);
            WatchHeroMoves(game, hero, frame);
            HashSet<long> seen = new HashSet<long>();
            foreach (LSEntity entity in game.Main_EntityWorld.EntityManager.GetEntityList())
            {
                if (entity.IsMissile || entity.IsMissileLauncher)
                {
                    seen.Add(entity.BuddyID);
                    LSState state = entity.Behavior != null && entity.Behavior.StateMain != null ? entity.Behavior.StateMain.CurSubState : null;
                    string name = string.Format("{0} {1} #{2}", entity.IsMissile ? "missile" : "launcher", entity.TemplateID, entity.BuddyID);
                    m_missiles[entity.BuddyID] = name;
                    Console.WriteLine("[frame {0}] {1} {2} at {3}", frame, name, state != null ? state.GetType().Name : "-", entity.Transform.Pos);
                }
                else if (entity != hero && entity.Attribute != null)
                {
                    long hp = entity.Attribute.GetHp();
                    long last;
                    if (m_hp.TryGetValue(entity.BuddyID, out last) && last != hp)
                        Console.WriteLine("[frame {0}] entity {1} template {2}: HP {3} -> {4}/{5} ({6:+#;-#;0})", frame, entity.BuddyID,
                            entity.TemplateID, last, hp, entity.Attribute.GetMaxHP(), hp - last);
                    m_hp[entity.BuddyID] = hp;
                }
            }
            foreach (long id in new List<long>(m_missiles.Keys))
            {
                if (!seen.Contains(id))
                {
                    Console.WriteLine("[frame {0}] {1} gone", frame, m_missiles[id]);
                    m_missiles.Remove(id);
                }
            }
            WatchBuffs(game);
            WatchAI(game);
            WatchCopyAndScene(game);
        }

        /// <summary>
        /// The copy logic's and the scene logic's state machines, as the client's battle panels follow them:
        /// a line when the path of states from the main state down changes, e.g. "copy LSPvmCopyMainState/LSPvmCopyState_Normal".
        /// </summary>
        private void WatchCopyAndScene(LSGame game)
        {
            if (game.gameLogicMgr == null)
                return;
            TraceChange(game, long.MinValue, "copy", StatePath(game.gameLogicMgr.copyLogic, "copyState"));
            TraceChange(game, long.MinValue + 1, "scene", StatePath(game.gameLogicMgr.sceneLogic, "state"));
        }

        private static string StatePath(object logic, string field)
        {
            System.Reflection.FieldInfo info = logic == null ? null
                : logic.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            LSState state = info != null ? info.GetValue(logic) as LSState : null;
            if (state == null)
                return "-";
            string path = state.GetType().Name;
            for (state = state.CurSubState; state != null; state = state.CurSubState)
                path += "/" + state.GetType().Name;
            return path;
        }

        private void WatchHero(LSGame game, LSEntity hero, int frame)
        {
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
                Console.WriteLine("[frame {0}] hero {1} at {2} HP {3}/{4}", frame, seen,
                    hero.Transform.Pos, hero.Attribute.GetHp(), hero.Attribute.GetMaxHP());
            }
        }

        /// <summary>
        /// While an entity carries buffs, a line whenever they or what they act on change (HP, normal attack
        /// and defence, state, shield total, silence).
        /// </summary>
        private void WatchBuffs(LSGame game)
        {
            foreach (LSEntity entity in game.Main_EntityWorld.EntityManager.GetEntityList())
            {
                if (entity.Attribute == null || entity.BuffsCompData == null)
                    continue;
                string previous;
                m_buffs.TryGetValue(entity.BuddyID, out previous);
                List<string> buffs = new List<string>();
                foreach (LSBuffInstanceData buff in entity.BuffsCompData.m_listBuffData)
                    buffs.Add(buff.buffId.ToString());
                if (buffs.Count == 0 && (previous == null || previous.StartsWith("buffs - ")))
                    continue;
                string line = string.Format("buffs {0} | HP {1}/{2} attack {3} defence {4} state {5} shield {6} silence {7}",
                    buffs.Count > 0 ? string.Join(",", buffs) : "-", entity.Attribute.GetHp(), entity.Attribute.GetMaxHP(),
                    entity.Attribute.GetAttr(AttrID.role_normal_attack), entity.Attribute.GetAttr(AttrID.role_normal_defence),
                    entity.Behavior != null ? StateName(entity.Behavior.StateMain.GetCurrentChildStateID()) : "-",
                    ShieldField.GetValue(entity.Attribute),
                    entity.LsSkill != null && entity.LsSkill.ComponentData.Silence);
                if (line == previous)
                    continue;
                m_buffs[entity.BuddyID] = line;
                Console.WriteLine("[frame {0}] {1} {2}: {3}", game.GameModel.CurFrameIndex, (LSEntityKind)entity.Kind, entity.BuddyID, line);
            }
        }

        private static readonly System.Reflection.FieldInfo ShieldField =
            typeof(LSAttribute).GetField("finalShieldValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Prints where the intention AI of each entity whose AI is on stands, when that changes:
        /// the intention's states from the top, e.g. "LSAI_ENGAGE/LSAI_APPROACH" (a script shows
        /// its class name); and a living boss's rage state when it changes.
        /// </summary>
        private void WatchAI(LSGame game)
        {
            foreach (LSEntity entity in game.Main_EntityWorld.EntityManager.GetEntityList())
            {
                // A boss's rage (its boss special state: BossSpNormal, BossSpBerserk).
                LSBehaviorComponentData behavior = entity.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData);
                LSBossSpecialState rage = behavior != null ? behavior.StateBossSpecial : null;
                if (rage != null && rage.CurSubState != null && entity.Attribute.IsAlive)
                    TraceChange(game, -entity.BuddyID, "rage of " + entity.BuddyID, ((LSEntityStateType)rage.CurSubState.StateID).ToString());
                LSAISystem ai = entity.AISystem;
                if (ai == null || !ai.GetEnableAI() || ai.IntentionState == null)
                    continue;
                LSState state = ai.IntentionState;
                string path = state is LSAIScript ? state.GetType().Name : null;
                for (state = state.GetSubState(); state != null; state = state.GetSubState())
                    path = (path == null ? "" : path + "/") + (LSAI_State)state.StateID;
                TraceChange(game, entity.BuddyID, "AI of " + entity.BuddyID, path);
            }
        }

        private void TraceChange(LSGame game, long key, string what, string now)
        {
            string last;
            if (!m_ai.TryGetValue(key, out last) || last != now)
            {
                m_ai[key] = now;
                Console.WriteLine("[frame {0}] {1}: {2}", game.GameModel.CurFrameIndex, what, now);
            }
        }

        /// <summary>
        /// A line when another hero's state or acting changes, and a hero's position on each frame it
        /// moves while not walking (a dash, a blink, a jump, a hit).
        /// </summary>
        private void WatchHeroMoves(LSGame game, LSEntity self, int frame)
        {
            foreach (LSEntity hero in game.Main_EntityWorld.EntityManager.GetEntityList())
            {
                if (!hero.IsCharacter || hero.Behavior == null || hero.Behavior.StateMain == null || hero.Transform == null)
                    continue;
                LSEntityStateType stateID = hero.Behavior.StateMain.GetCurrentChildStateID();
                BattleEntityActing acting = hero.BehaviorData.CurActing;
                string state = StateName(stateID) + ", acting " + (acting != null ? acting.ActingName : "-");
                LSVector pos = hero.Transform.Pos;
                bool walking = stateID == LSEntityStateType.Move || stateID == LSEntityStateType.Walk || stateID == LSEntityStateType.Run;
                string lastState;
                LSVector lastPos;
                m_heroState.TryGetValue(hero.BuddyID, out lastState);
                if ((state != lastState && hero != self) || (m_heroPos.TryGetValue(hero.BuddyID, out lastPos) && pos != lastPos && !walking))
                    Console.WriteLine("[frame {0}] hero {1}: state {2}, at {3}", frame, hero.TemplateID, state, pos);
                m_heroState[hero.BuddyID] = state;
                m_heroPos[hero.BuddyID] = pos;
            }
        }

        /// <summary>
        /// What the battle sent to the servers (the server stand-in's record, RpcNet.Instance.Sent), one
        /// line a call with the request's fields: numbers and texts as they are, a list as its count.
        /// </summary>
        public static void PrintServerRecord()
        {
            Console.WriteLine("---- sent to the servers: {0} call(s) ----", RpcNet.Instance.Sent.Count);
            foreach (RpcRecord record in RpcNet.Instance.Sent)
            {
                StringBuilder fields = new StringBuilder();
                if (record.request != null)
                {
                    foreach (System.Reflection.FieldInfo field in record.request.GetType().GetFields())
                    {
                        object value = field.GetValue(record.request);
                        if (value is System.Collections.ICollection)
                            value = "[" + ((System.Collections.ICollection)value).Count + "]";
                        else if (value != null && !(value is string) && !value.GetType().IsPrimitive)
                            continue;
                        fields.AppendFormat(" {0}={1}", field.Name, value);
                    }
                }
                Console.WriteLine("{0}.{1} -> {2}:{3}", record.service, record.method, record.server, fields);
            }
        }

        /// <summary>The first name the state id is declared under (later names are other names of it).</summary>
        private static string StateName(LSEntityStateType id)
        {
            foreach (System.Reflection.FieldInfo field in typeof(LSEntityStateType).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                if ((LSEntityStateType)field.GetValue(null) == id)
                    return field.Name;
            }
            return ((int)id).ToString();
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
