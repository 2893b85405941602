/*
 * Holds the log root path, which callers set, and derives the outstep log folder from it.
 */
using UnityEngine;
using Lockstep;

namespace BattleLogic
{
    public class LoggerConfig
    {
        public static string FileBasePath;

        public static string OutstepPath
        {
            get
            {
                // A base of "root" gives "root/lockstep_outsetplog/".
                return FileBasePath + "/lockstep_outsetplog/";
            }
        }
    }
}
