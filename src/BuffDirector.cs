/*
 * Keeps a weighted list of buff IDs parsed from an "id;weight|id;weight" string and draws from it
 * with the game's shared random source. GetRandomBuffID makes one draw against the running weight
 * total. PickBuffs draws several distinct entries and reorders the list as it goes, so later calls
 * see a different order.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    public class BuffDirector : LSBase
    {
        private sealed class BuffData
        {
            public int buffid;
            public int prob;

            public BuffData(int buffid, int prob)
            {
                this.buffid = buffid;

                this.prob = prob;
            }
        }

        private List<BuffData> lstBuffs = new List<BuffData>();

        /// <summary>
        /// A segment that does not split into exactly two parts is skipped, and a non-numeric part
        /// makes int.Parse throw.
        /// </summary>
        public BuffDirector(string data, LSGame game) : base(game)
        {
            string[] ss = data.Split('|');
            for (int i = 0; i < ss.Length; i++)
            {
                string[] d = ss[i].Split(';');
                if (d.Length == 2)
                {
                    lstBuffs.Add(new BuffData(int.Parse(d[0]), int.Parse(d[1])));
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose running weight total reaches the draw. With
        /// "101;30|102;70", a draw of 50 passes 30, reaches 100 and returns 102. Returns 0 when the
        /// draw is above the total weight, and always returns 0 for an empty list.
        /// </summary>
        public int GetRandomBuffID()
        {
            int r = game.Main_EntityWorld.GameRandom.Range(0, 100, -1);
            int sum = 0;
            for (int i = 0; i < lstBuffs.Count; i++)
            {
                sum += lstBuffs[i].prob;
                if (r <= sum)
                {
                    return lstBuffs[i].buffid;
                }
            }

            return 0;
        }

        public List<int> PickBuffs(int pickCount)
        {
            List<int> pick = new List<int>();

            // Asking for at least as many entries as exist returns every ID in list order without
            // drawing. A pickCount of zero or less on the other branch returns an empty list.
            if (pickCount >= lstBuffs.Count)
            {
                for (int i = 0; i < lstBuffs.Count; i++)
                {
                    pick.Add(lstBuffs[i].buffid);
                }
            }
            else
            {
                int sum = 0;

                for (int i = 0; i < lstBuffs.Count; i++)
                {
                    sum += lstBuffs[i].prob;
                }

                while (pickCount > 0)
                {
                    int r = game.Main_EntityWorld.GameRandom.Range(0, sum, -1);
                    for (int i = 0; i < lstBuffs.Count; i++)
                    {
                        BuffData d = lstBuffs[i];
                        // With A:30 and B:70, a draw of 40 drops to 10 after A and picks B. A draw
                        // equal to a weight picks that entry.
                        if (r > d.prob)
                        {
                            r -= d.prob;
                        }
                        else
                        {
                            pick.Add(d.buffid);
                            pickCount--;
                            // The chosen weight leaves sum and the entry moves behind all unchosen
                            // ones, so the next draw is measured over the unchosen entries at the
                            // front.
                            sum -= d.prob;
                            lstBuffs.RemoveAt(i);
                            lstBuffs.Add(d);
                            break;
                        }
                    }
                }
            }

            return pick;
        }
    }
}
