using System;
using System.Collections.Generic;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// What the player sees of the heroes' skills while the battle runs: after each frame, a line when
    /// a hero's state or acting changes, and its position on each frame it moves outside walking (a
    /// dash, a blink, a jump, a hit).
    /// </summary>
    public class SkillWatch
    {
        private readonly Dictionary<long, string> m_lastState = new Dictionary<long, string>();
        private readonly Dictionary<long, LSVector> m_lastPos = new Dictionary<long, LSVector>();

        /// <summary>
        /// Prints each hero's state and acting when either changes, and its position when it moved
        /// while not walking (a skill, a jump, a hit).
        /// </summary>
        public void Update(LSGame game)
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
                m_lastState.TryGetValue(hero.BuddyID, out lastState);
                if (state != lastState || (m_lastPos.TryGetValue(hero.BuddyID, out lastPos) && pos != lastPos && !walking))
                    Console.WriteLine("[frame {0}] hero {1}: state {2}, at {3}", game.GameModel.CurFrameIndex, hero.TemplateID, state, pos);
                m_lastState[hero.BuddyID] = state;
                m_lastPos[hero.BuddyID] = pos;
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
    }
}
