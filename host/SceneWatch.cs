using System;
using System.Collections.Generic;
using BattleLogic;

namespace Host
{
    /// <summary>
    /// Prints what the client shows of the scene's flow, once a frame after the battle's update: the
    /// stage and part the battle is in, entities that enter and leave the world or die, the states of
    /// the scene's objects (pits, breakable items, jump points, vehicles, commanders, NPCs), the
    /// hero's entrance and special states, doors that open and scenarios that run and end.
    /// </summary>
    public class SceneWatch
    {
        private int m_sceneID = -1;
        private int m_partID = -1;
        private bool m_scenario;
        /// <summary>The watched entities in the world, each with its name as it came (one gone back to the pool has no id).</summary>
        private readonly Dictionary<LSEntity, string> m_entities = new Dictionary<LSEntity, string>();
        private readonly Dictionary<LSEntity, string> m_states = new Dictionary<LSEntity, string>();
        private readonly HashSet<LSEntity> m_dead = new HashSet<LSEntity>();
        private readonly HashSet<LSEntity> m_open = new HashSet<LSEntity>();

        public void Update(LSGame game)
        {
            int frame = game.GameModel.CurFrameIndex;
            LSScene scene = game.CurScene;
            if (scene != null && (scene.SceneID != m_sceneID || scene.CurPartID != m_partID))
            {
                m_sceneID = scene.SceneID;
                m_partID = scene.CurPartID;
                Print(frame, "stage {0} part {1}", m_sceneID, m_partID);
            }

            bool scenario = game.scenarioManager != null && game.scenarioManager.IsScenarioActive();
            if (scenario != m_scenario)
            {
                m_scenario = scenario;
                Print(frame, scenario ? "scenario {0} runs" : "scenario ends", scenario ? game.scenarioManager.CurScenario.nScenarioID : 0);
            }

            HashSet<LSEntity> seen = new HashSet<LSEntity>();
            foreach (LSEntity entity in game.Main_EntityWorld.EntityManager.GetEntityList())
            {
                LSEntityKind kind = (LSEntityKind)entity.Kind;
                if (!IsWatched(kind))
                    continue;
                seen.Add(entity);
                if (!m_entities.ContainsKey(entity))
                {
                    m_entities.Add(entity, Name(entity));
                    Print(frame, "{0} appears at {1}", Name(entity), entity.Transform.Pos);
                }
                if (entity.Attribute != null && entity.Attribute.IsDead && m_dead.Add(entity))
                    Print(frame, "{0} dies at {1}", Name(entity), entity.Transform.Pos);

                string state = State(entity);
                string last;
                m_states.TryGetValue(entity, out last);
                if (state != last)
                {
                    m_states[entity] = state;
                    if (state != null)
                        Print(frame, "{0} {1} at {2}", Name(entity), state, entity.Transform.Pos);
                }

                LSJumpPointBehavior door = entity.IsJumpPoint ? entity.Behavior as LSJumpPointBehavior : null;
                if (door != null && door.IsOpen && m_open.Add(entity))
                    Print(frame, "{0} opens", Name(entity));
            }
            List<LSEntity> gone = new List<LSEntity>();
            foreach (LSEntity entity in m_entities.Keys)
            {
                if (!seen.Contains(entity))
                    gone.Add(entity);
            }
            foreach (LSEntity entity in gone)
            {
                Print(frame, "{0} leaves the world", m_entities[entity]);
                m_entities.Remove(entity);
                m_states.Remove(entity);
                m_dead.Remove(entity);
                m_open.Remove(entity);
            }
        }

        private static bool IsWatched(LSEntityKind kind)
        {
            return kind != LSEntityKind.Skill && kind != LSEntityKind.SkillTrigger && kind != LSEntityKind.Bullet
                && kind != LSEntityKind.Trigger && kind != LSEntityKind.Event && kind != LSEntityKind.Missile
                && kind != LSEntityKind.DropItem;
        }

        private static string Name(LSEntity entity)
        {
            return string.Format("{0} {1} ({2})", ((LSEntityKind)entity.Kind).ToString().Replace("LSEntityKind_", "").ToLowerInvariant(),
                entity.BuddyID, entity.TemplateID);
        }

        /// <summary>
        /// The state worth showing: the scene objects' main state and acting, the heroes' and monsters'
        /// entrance states and the hero's states that scene objects put it in; null for the rest
        /// (walking, fighting).
        /// </summary>
        private static string State(LSEntity entity)
        {
            if (entity.Behavior == null || entity.Behavior.StateMain == null)
                return null;
            if (entity.IsCharacter || entity.IsMonster)
            {
                string text = null;
                LSEntityEntranceStateType step = LSEntityEntranceStateType.None;
                for (LSState entrance = entity.Behavior.StateEntrance; entrance != null && entrance.CurSubState != null && entrance.GetSubStateID() > 0; entrance = entrance.CurSubState)
                {
                    step = (LSEntityEntranceStateType)entrance.GetSubStateID();
                    text = (text == null ? "entrance " : text + "/") + step;
                }
                // A sleeping entrance shows its sleep and wake-up actings.
                if (step == LSEntityEntranceStateType.Sleep && entity.BehaviorData.CurActing != null)
                    text += ", acting " + entity.BehaviorData.CurActing.ActingName;
                GameData.LSEntityStateType main = entity.Behavior.GetCurrentChildStateID();
                if (main == GameData.LSEntityStateType.Slink || main == GameData.LSEntityStateType.JumpIn
                    || main == GameData.LSEntityStateType.JumpOut)
                    text = (text != null ? text + ", " : "") + "state " + main;
                return text;
            }
            int id = entity.Behavior.StateMain.GetSubStateID();
            string state = "state " + (id >= (int)CommonEntityState.Vehicle_Enter ? ((CommonEntityState)id).ToString()
                : id == (int)GameData.LSEntityStateType.Idle ? "Idle" : ((GameData.LSEntityStateType)id).ToString());
            BattleEntityActing acting = entity.BehaviorData.CurActing;
            if (acting != null && acting.m_ActingData != null)
                state += ", acting " + acting.ActingName;
            return state;
        }

        private static void Print(int frame, string format, params object[] args)
        {
            Console.WriteLine("[frame {0}] {1}", frame, string.Format(format, args));
        }
    }
}
