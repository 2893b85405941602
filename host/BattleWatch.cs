using System;
using System.Collections.Generic;
using BattleLogic;

namespace Host
{
    /// <summary>
    /// What the client would draw of a battle, as text once a frame: each missile and launcher with its
    /// flight state and position while it is in the world and the frame it is gone, and each HP change of
    /// the other entities.
    /// </summary>
    public class BattleWatch
    {
        private readonly Dictionary<long, string> m_missiles = new Dictionary<long, string>();
        private readonly Dictionary<long, long> m_hp = new Dictionary<long, long>();

        public void Frame(LSGame game)
        {
            int frame = game.GameModel.CurFrameIndex;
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
                else if (entity.Attribute != null)
                {
                    long hp = entity.Attribute.GetHp();
                    long last;
                    if (m_hp.TryGetValue(entity.BuddyID, out last) && last != hp)
                        Console.WriteLine("[frame {0}] entity {1} template {2}: HP {3} -> {4} ({5:+#;-#;0})", frame, entity.BuddyID, entity.TemplateID, last, hp, hp - last);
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
        }
    }
}
