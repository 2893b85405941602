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
    /// each frame it moves while not walking; where each AI's intention stands and a boss's rage; the unite
    /// skill panel's invite, pair cast and timeout; the hit reactions of the other entities, stage by stage,
    /// up to the state they go on to; the copy's condition
    /// counters, its fight clock, the own hero's score and the stage events; in a PvP-family battle the
    /// mode's copy and scene states, the fight clock, each judged result, each server call and push, and a
    /// moba's kill notices, level ups and revive countdown.
    /// </summary>
    public class BattleWatch
    {
        private string m_lastSeen;
        private readonly Dictionary<long, string> m_missiles = new Dictionary<long, string>();
        private readonly Dictionary<LSEntity, long> m_hp = new Dictionary<LSEntity, long>();
        private readonly Dictionary<LSEntity, string> m_buffs = new Dictionary<LSEntity, string>();
        private readonly Dictionary<long, string> m_ai = new Dictionary<long, string>();
        private readonly Dictionary<long, string> m_heroState = new Dictionary<long, string>();
        private readonly Dictionary<long, LSVector> m_heroPos = new Dictionary<long, LSVector>();
        private readonly Dictionary<LSEntity, string> m_reactions = new Dictionary<LSEntity, string>();
        private readonly HashSet<LSEntity> m_inActingState = new HashSet<LSEntity>();
        private readonly Dictionary<LSEntity, LSTeamReviveComp.State> m_revive = new Dictionary<LSEntity, LSTeamReviveComp.State>();
        private string m_conditions;
        private LSGame m_listening;
        private int m_score;
        private int m_clockSeconds = -1;
        private readonly Dictionary<int, string> m_events = new Dictionary<int, string>();
        private Memento m_lastVerdict;
        private bool m_clockRunning;
        private int m_sent;
        private bool m_pushHooked;
        private bool m_mobaHooked;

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
                    WatchReaction(entity, frame);
                    long hp = entity.Attribute.GetHp();
                    long last;
                    if (m_hp.TryGetValue(entity, out last) && last != hp)
                        Console.WriteLine("[frame {0}] entity {1} template {2}: HP {3} -> {4}/{5} ({6:+#;-#;0})", frame, entity.BuddyID,
                            entity.TemplateID, last, hp, entity.Attribute.GetMaxHP(), hp - last);
                    m_hp[entity] = hp;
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
            WatchCopy(game, hero);
            WatchModeStates(game);
            WatchTeamRevive(game);
        }

        /// <summary>
        /// In a team copy, each hero's revive step (LSTeamReviveComp: waiting for a team mate's help, the paid
        /// revive's prompt and countdown, given up) when it changes, with the seconds it has left.
        /// </summary>
        private void WatchTeamRevive(LSGame game)
        {
            foreach (LSEntity player in game.Main_EntityWorld.EntityCollection.Player)
            {
                LSTeamReviveComp.State last;
                if (!m_revive.TryGetValue(player, out last))
                    last = LSTeamReviveComp.State.eNone;
                if (player.TeamReviveComp == null || last == player.TeamReviveComp.compState)
                    continue;
                m_revive[player] = player.TeamReviveComp.compState;
                bool counting = player.TeamReviveComp.compState != LSTeamReviveComp.State.eNone && player.TeamReviveComp.GetReviveTimeFrame() > 0;
                Console.WriteLine("[frame {0}] team revive of player {1}: {2}{3}", game.GameModel.CurFrameIndex, player.BuddyID,
                    player.TeamReviveComp.compState, counting ? string.Format(", {0} s", player.TeamReviveComp.GetReviveTime()) : "");
            }
        }

        /// <summary>
        /// The copy's and the scene's state machines (ready, countdown, fight, round over, end showing,
        /// score ...) as the path of their current states' classes, when it changes, as the client's
        /// battle panels follow them; in a PvP-family battle also the judged results, the server calls
        /// and the fight clock when it starts or stops (with the seconds left).
        /// </summary>
        private void WatchModeStates(LSGame game)
        {
            LSGameLogicMgr logic = game.gameLogicMgr;
            if (logic == null)
                return;
            TraceChange(game, long.MinValue, "copy", StatePath(logic.copyLogic));
            TraceChange(game, long.MinValue + 1, "scene", StatePath(logic.sceneLogic));
            if (!LSDelegateContainer_Pvp.IsPvpFamily(game.seedType))
                return;
            WatchVerdicts(game);
            LSMatchFightTimer timer = game.MatchFightTimer;
            if (timer != null && timer.HasInTime() != m_clockRunning)
            {
                m_clockRunning = timer.HasInTime();
                Console.WriteLine("[frame {0}] fight clock {1}, {2} s left", game.GameModel.CurFrameIndex, m_clockRunning ? "runs" : "stops",
                    timer.GetRemainingTime() / libLockstep.Config.FRAME_RATE);
            }
        }

        /// <summary>
        /// Each result the mode's judge gives (the fight record keeps them), each call the client sends
        /// to a server and each notice a server pushes back.
        /// </summary>
        private void WatchVerdicts(LSGame game)
        {
            Memento latest = game.Main_EntityWorld.MatchFightRecord.m_mementoTaker.GetLatestMemento();
            if (latest != null && latest != m_lastVerdict)
            {
                m_lastVerdict = latest;
                sFightResult r = latest.getFightResult();
                Console.WriteLine("[frame {0}] judge: {1}, {2} win, winner {3}, loser {4}, replacer {5}, {6}", game.GameModel.CurFrameIndex,
                    r.reson, r.allyWin ? "ally" : "enemy", Who(r.winner), Who(r.loser), Who(r.replacer), r.allOver ? "all over" : "not over");
            }
            for (; m_sent < RpcNet.Instance.Sent.Count; m_sent++)
            {
                RpcRecord call = RpcNet.Instance.Sent[m_sent];
                Console.WriteLine("[frame {0}] client sends {1}.{2} ({3})", game.GameModel.CurFrameIndex, call.service, call.method,
                    call.request != null ? call.request.GetType().Name : "-");
                protocol.C2GBattleInfoRequest report = call.request as protocol.C2GBattleInfoRequest;
                for (int i = 0; report != null && report.battle_log != null && i < report.battle_log.moba3v3_log.Count; i++)
                {
                    protocol.Moba3v3Log log = report.battle_log.moba3v3_log[i];
                    Console.WriteLine("    moba log: player {0} kills {1} deaths {2} towers {3} score {4}{5}", log.player_id, log.kill_count,
                        log.dead_count, log.break_towers, log.fight_score, log.is_mvp == 1 ? " (mvp)" : "");
                }
            }
            WatchMoba(game);
            if (!m_pushHooked)
            {
                m_pushHooked = true;
                RpcNet.Instance.OnPush += notice => Console.WriteLine("[frame {0}] server pushes {1}{2}", game.GameModel.CurFrameIndex,
                    notice.GetType().Name, notice is protocol.G2CGetScoreNtf ? ": " + (((protocol.G2CGetScoreNtf)notice).reserved == 1 ? "win" : "lose") : "");
            }
        }

        /// <summary>
        /// What a moba battle shows its players: each kill notice (the kill type as the copy counts
        /// it: 1 first blood, 2 a kill, 8 a tower, 9 the main tower ...), each hero's level up and the
        /// own hero's revive countdown.
        /// </summary>
        private void WatchMoba(LSGame game)
        {
            LSDelegate_Moba moba = game.GameDelegate as LSDelegate_Moba;
            if (moba == null || m_mobaHooked)
                return;
            m_mobaHooked = true;
            moba.OnBuddyBeKilledMsg += (dead, killer, killType, voice, camp) => Console.WriteLine("[frame {0}] kill notice: {1} killed {2}, kill type {3}",
                game.GameModel.CurFrameIndex, Who(killer), Who(dead), killType);
            moba.OnMobaBuddyUpgradeEvent += hero => Console.WriteLine("[frame {0}] hero {1} reaches level {2}", game.GameModel.CurFrameIndex,
                Who(hero), hero.MobaUpgradeAttr.Level);
            moba.OnShowMobaPlayerRevivePanel += wait => Console.WriteLine("[frame {0}] own hero revives in {1} s", game.GameModel.CurFrameIndex, wait);
        }

        private static string Who(LSEntity entity)
        {
            return entity == null ? "-" : string.Format("{0} (player {1}, camp {2})", entity.BuddyID, entity.PlayerGUID, entity.Camp);
        }

        /// <summary>The path of the current states of a copy or scene logic's state machine.</summary>
        private static string StatePath(object modeLogic)
        {
            if (modeLogic == null)
                return "-";
            LSState state = null;
            foreach (System.Reflection.FieldInfo field in modeLogic.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            {
                if (typeof(LSState).IsAssignableFrom(field.FieldType))
                    state = field.GetValue(modeLogic) as LSState ?? state;
            }
            string path = null;
            for (state = state != null ? state.GetSubState() : null; state != null; state = state.GetSubState())
                path = (path == null ? "" : path + "/") + state.GetType().Name;
            return path ?? "-";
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
        /// From the frame another entity is hit into a reaction (a be-attack state), a line whenever its state or
        /// the stage of its acting changes, up to and including the state it goes on to when the reaction is over
        /// (idle, or its death and revive).
        /// </summary>
        private void WatchReaction(LSEntity entity, int frame)
        {
            LSState state = entity.Behavior != null && entity.Behavior.StateMain != null ? entity.Behavior.StateMain.CurSubState : null;
            if (state == null)
                return;
            bool inReaction = state is LSEntityState_BaseBeAttack || state is LSEntityState_StandUp || state is LSEntityState_Death;
            string last;
            m_reactions.TryGetValue(entity, out last);
            if (!inReaction && last == null)
                return;
            EntityActing acting = entity.BehaviorData.CurActing;
            string seen = string.Format("state {0} (id {1}) acting {2}", state.GetType().Name, state.StateID,
                acting != null && !acting.IsFinish ? acting.ActingName + "/" + acting.CurAnimationName : "-");
            if (seen == last)
                return;
            Console.WriteLine("[frame {0}] {1} {2} {3} at {4} HP {5}/{6}", frame, (LSEntityKind)entity.Kind, entity.BuddyID, seen,
                entity.Transform.Pos, entity.Attribute.GetHp(), entity.Attribute.GetMaxHP());
            if (inReaction)
                m_reactions[entity] = seen;
            else
                m_reactions.Remove(entity);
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
                m_buffs.TryGetValue(entity, out previous);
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
                m_buffs[entity] = line;
                Console.WriteLine("[frame {0}] {1} {2}: {3}", game.GameModel.CurFrameIndex, (LSEntityKind)entity.Kind, entity.BuddyID, line);
            }
        }

        private static readonly System.Reflection.FieldInfo ShieldField =
            typeof(LSAttribute).GetField("finalShieldValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Prints where the intention AI of each entity whose AI is on stands, when that changes:
        /// the intention's states from the top, e.g. "LSAI_ENGAGE/LSAI_APPROACH" (a script shows
        /// its class name); a living boss's rage state when it changes; and an entity entering and
        /// leaving the acting state (a taunt).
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
                WatchActingState(game, entity);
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

        /// <summary>
        /// An acting LSBehavior.DoAction plays in the acting state (SkillAction: a taunt): a line when the
        /// entity enters it, with the acting, and one when it leaves it.
        /// </summary>
        private void WatchActingState(LSGame game, LSEntity entity)
        {
            LSState state = entity.Behavior != null && entity.Behavior.StateMain != null ? entity.Behavior.StateMain.CurSubState : null;
            bool inActing = state is LSEntityState_SkillAction;
            if (inActing == m_inActingState.Contains(entity))
                return;
            if (inActing)
            {
                m_inActingState.Add(entity);
                Console.WriteLine("[frame {0}] {1} {2} acting state SkillAction, acting {3}", game.GameModel.CurFrameIndex,
                    (LSEntityKind)entity.Kind, entity.BuddyID, entity.BehaviorData.CurActing.ActingName);
            }
            else
            {
                m_inActingState.Remove(entity);
                Console.WriteLine("[frame {0}] {1} {2} leaves the acting state for {3}", game.GameModel.CurFrameIndex,
                    (LSEntityKind)entity.Kind, entity.BuddyID, state != null ? state.GetType().Name : "-");
            }
        }

        /// <summary>
        /// What the copy keeps count of, when it changes: the counters its extra win and lose conditions
        /// read (hits the own hero took, copy items picked up, buff layers the hero gained, required
        /// kills by template, enemy entities killed), the seconds left on a fight clock that has a limit,
        /// the own hero's score, and each stage event of the current stage as it opens, completes or fails.
        /// </summary>
        private void WatchCopy(LSGame game, LSEntity hero)
        {
            int frame = game.GameModel.CurFrameIndex;
            if (m_listening != game)
            {
                // The copy checks its extra conditions right after a counter changed (and clears them
                // once it has a result): the counters are printed at that moment too.
                m_listening = game;
                game.GameMessenger.AddListener(DgMsgID.DGMSG_CopyConditionEnabled, () => PrintConditions(game, "checked"));
                // What the client's unite skill panel shows: an invite, the pair casting, the invite timed out.
                game.GameMessenger.AddListener<LSEntity>(DgMsgID.KingUniteBeginHasPlayer, e => Console.WriteLine(
                    "[frame {0}] unite: {1} invites (wait skill)", game.GameModel.CurFrameIndex, e.TemplateID));
                game.GameMessenger.AddListener<LSEntity, LSEntity>(DgMsgID.KingUniteBegin, (main, sub) => Console.WriteLine(
                    "[frame {0}] unite: {1} casts the main skill, {2} the sub skill", game.GameModel.CurFrameIndex, main.TemplateID, sub.TemplateID));
                game.GameMessenger.AddListener(DgMsgID.KingUniteBeginTimeOut, () => Console.WriteLine(
                    "[frame {0}] unite: the invite timed out", game.GameModel.CurFrameIndex));
            }
            PrintConditions(game, null);
            if (game.MatchFightTimer != null && game.MatchFightTimer.HasInTime() && game.MatchFightTimer.GetRemainingTime() > 0)
            {
                int seconds = (int)Math.Ceiling(game.MatchFightTimer.GetRemainingTimeToSecond());
                if (seconds != m_clockSeconds && (m_clockSeconds < 0 || seconds % 5 == 0))
                    Console.WriteLine("[frame {0}] fight clock: {1} s left", frame, seconds);
                m_clockSeconds = seconds;
            }
            else if (m_clockSeconds > 0 && game.MatchFightTimer != null && game.MatchFightTimer.GetRemainingTime() <= 0)
            {
                Console.WriteLine("[frame {0}] fight clock: time over", frame);
                m_clockSeconds = 0;
            }
            if (hero != null && game.ScoreManager != null)
            {
                int score = game.ScoreManager.GetPlayerGameScore(hero.PlayerGUID);
                if (score != m_score)
                {
                    Console.WriteLine("[frame {0}] score {1} -> {2} ({3:+#;-#;0})", frame, m_score, score, score - m_score);
                    m_score = score;
                }
            }
            List<Tableload.StrucCTblGameEvent> rows = game.CurScene != null && game.GameEventManager != null ?
                Tableload.tablemgr.Instance.g_oTblGameEvent.Get(game.CurScene.SceneID) : null;
            for (int i = 0; rows != null && i < rows.Count; i++)
            {
                GameEvent gameEvent = game.GameEventManager.GetGameEvent(rows[i].m_nEventID);
                if (gameEvent == null)
                    continue;
                string state = gameEvent.isComplete ? "complete" : gameEvent.isFailure ? "failed" : "open";
                string last;
                if (m_events.TryGetValue(gameEvent.eventID, out last) && last == state)
                    continue;
                m_events[gameEvent.eventID] = state;
                Console.WriteLine("[frame {0}] stage event {1} ({2} {3}, {4} s): {5}", frame, gameEvent.eventID, gameEvent.eventType,
                    gameEvent.eventParam, gameEvent.limitTime, state);
            }
        }

        private void PrintConditions(LSGame game, string checkedNow)
        {
            LSCopyOverCondition over = game.getCopyOverCondition();
            if (over == null)
                return;
            string counters = string.Format("be-hit {0}, items picked {{{1}}}, buff layers {{{2}}}, kills {{{3}}}, enemy entities dead [{4}]",
                over.beHitNum, Join(over.dictGetItem), Join(over.beHitBuff), Join(over.dictDeadMonster), string.Join(",", over.lstDeadEntity));
            bool cleared = over.beHitNum == 0 && over.dictGetItem.Count == 0 && over.beHitBuff.Count == 0 && over.dictDeadMonster.Count == 0 &&
                over.lstDeadEntity.Count == 0;
            if (checkedNow == null && (counters == m_conditions || (cleared && m_conditions != null)))
                return;
            m_conditions = counters;
            Console.WriteLine("[frame {0}] copy conditions{1}: {2}", game.GameModel.CurFrameIndex, checkedNow != null ? " " + checkedNow : "", counters);
        }

        private static string Join(Dictionary<int, int> counts)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<int, int> pair in counts)
                parts.Add(pair.Key + ":" + pair.Value);
            return string.Join(",", parts);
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
