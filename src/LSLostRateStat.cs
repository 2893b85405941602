/*
 * Measures how many probe commands sent through the lockstep framework never come back. Each
 * UpdateLockStep sends one command of type 200 with a running index and records that index in the
 * current segment; a new segment starts every 1800 sends. Received commands of that type remove
 * their index from the newest two segments, so indices still present count as lost. ToString
 * reports each segment's remaining count divided by 1800, plus the maximum and the average over
 * all segments.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BattleLogic
{
    public class LSLostRateStat : LSBase
    {
        /// <summary>
        /// Set that DoSend fills; it is always the last element of lostRateSegments.
        /// </summary>
        HashSet<int> currSegment;
        /// <summary>
        /// Sends per segment (1800); also the divisor for every lost rate, so a partly filled last
        /// segment is still divided by the full count.
        /// </summary>
        int CMD_PER_MINUTE = 30 * 60;
        /// <summary>
        /// Running probe index, which also ends up as the total number sent.
        /// </summary>
        int ACC_INDEX = 0;
        List<HashSet<int>> lostRateSegments = new List<HashSet<int>>();
        /// <summary>
        /// Countdown of sends left in the current segment; reaching zero starts a new one.
        /// </summary>
        int cmdToSend = 0;

        public LSLostRateStat(LSGame game)
            : base(game)
        {
            // Every command received from any seat passes through OnRecieveCmd, which ignores all
            // types but the probe.
            game.Main_EntityWorld.CommandManager.OnEverybodyCommand += OnRecieveCmd;
        }

        public void UpdateLockStep()
        {
            // The zero countdown also covers the first call, when currSegment has not been created
            // yet.
            if (cmdToSend <= 0)
            {
                currSegment = new HashSet<int>();
                lostRateSegments.Add(currSegment);
                cmdToSend = CMD_PER_MINUTE;
            }
            DoSend();
        }

        void DoSend()
        {
            int cmdSend = CMD_PER_MINUTE - cmdToSend;
         
            GameData.Command cmd = new GameData.Command();
           
            cmd.type = 200;
            // The index is sent as a ushort, so after 65536 sends the values wrap around and
            // repeat.
            cmd.input = (ushort)(ACC_INDEX++);
            game.lsFramework.InputCommand(cmd, true, true, false);

            // The index stored is the ushort value actually sent, which is what a reply will
            // carry.
            currSegment.Add((int)cmd.input);
      
            cmdToSend--;
        }

        /// <summary>
        /// Checks only the newest two segments, so a reply that arrives after its segment has
        /// fallen two segments back leaves that index counted as lost. Example: with segments S0,
        /// S1 and S2, a reply removes its index from S2 and S1 only.
        /// </summary>
        void OnRecieveCmd(int seatIndex, GameData.Command cmd)
        {
            if (cmd.type == 200)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (i < lostRateSegments.Count)
                    {
                        lostRateSegments[lostRateSegments.Count - i - 1].Remove((int)cmd.input);
                    }
                }
            }
        }


        /// <summary>
        /// Example: a segment with 18 indices still unanswered gives 18 / 1800 = 0.0100.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strbld = new StringBuilder();
            strbld.Append("Lost Rate Detail: \r\n");
            double max = 0;
            double acc = 0;
            for (int i = 0; i < lostRateSegments.Count; i++)
            {
                double lostRate = (double)lostRateSegments[i].Count / (double)CMD_PER_MINUTE;
                if (lostRate > max) max = lostRate;
                acc += lostRate;
                strbld.Append(lostRate.ToString("f4"));
                strbld.Append("\r\n");
            }
            // With a single segment acc already equals its rate, and with none it stays 0, so only
            // two or more segments are averaged.
            if (lostRateSegments.Count > 1)
                acc = acc / lostRateSegments.Count;
            return "Cmd Send:" + ACC_INDEX.ToString() +
                   "\r\nLost Rate Max: " + max.ToString("f4") +
                   "\r\nLost Rate Avg: " + acc.ToString("f4") + "\r\n" +
                   strbld.ToString();
        }
    }
}
