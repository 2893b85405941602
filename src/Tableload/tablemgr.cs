/*
 * Gives the battle one shared set of generated tables. Instance builds a tablemgr on first read
 * and builds a new one whenever DataLayer.DataPath differs from the path of the last load. Load
 * then fills each g_oTbl field through Read, which asks DataLoader for Tableload/{name}.xml. Code
 * that keeps its own tablemgr reference still sees the tables of the old path after DataPath
 * changes.
 */
using GameData;

namespace Tableload
{
    /// <summary>
    /// The generated tables the battle reads. They load from data/Tableload/{Name}.xml under
    /// DataLayer.DataPath when Instance is first read; a missing file gives an empty table.
    /// </summary>
    public class tablemgr
    {
        private static tablemgr s_instance;
        /// <summary>
        /// Path of the last load, compared on every Instance read.
        /// </summary>
        private static string s_loadedPath;

        public static tablemgr Instance
        {
            get
            {
                if (s_instance == null || s_loadedPath != DataLayer.DataPath)
                {
                    // The path is stored before the load, so the next read compares against it and
                    // does not reload again.
                    s_loadedPath = DataLayer.DataPath;
                    // A new instance replaces the old one whole, so tables fetched earlier keep
                    // their old data.
                    s_instance = new tablemgr();
                    s_instance.Load(new DataLoader());
                }
                return s_instance;
            }
        }

        /// <summary>
        /// CTable and CTableList are the two generic containers; three tables use their own CTbl
        /// types.
        /// </summary>
        public CTable<StrucCTblStage> g_oTblStage;
        public CTable<StrucCTblMisc> g_oTblMisc;
        public CTable<StrucCTblBuddy> g_oTblBuddy;
        public CTableList<StrucCTblBTBehavior> g_oTblBTBehavior;
        public CTable<StrucCTblCopyItem> g_oTblCopyItem;
        public CTableList<StrucCTblArtifactBuddy> g_oTblArtifactBuddy;
        public CTblFightMakeEntityAttr g_oTblFightMakeEntityAttr;
        public CTableList<StrucCTblGameEvent> g_oTblGameEvent;
        public CTableList<StrucCTblPassiveSkill> g_oTblPassiveSkill;
        public CTblMoba3v3BuddyUpgrade g_oTblMoba3v3BuddyUpgrade;
        public CTable<StrucCTblMoba3v3EntityExp> g_oTblMoba3v3EntityExp;
        public CTblTBParam_Entity g_oTblTBParam_Entity;

        private void Load(DataLoader loader)
        {
            // Each name must match the XML file name, e.g. "Stage" reads Tableload/Stage.xml.
            g_oTblStage = Read<CTable<StrucCTblStage>>(loader, "Stage");
            g_oTblMisc = Read<CTable<StrucCTblMisc>>(loader, "Misc");
            g_oTblBuddy = Read<CTable<StrucCTblBuddy>>(loader, "Buddy");
            g_oTblBTBehavior = Read<CTableList<StrucCTblBTBehavior>>(loader, "BTBehavior");
            g_oTblCopyItem = Read<CTable<StrucCTblCopyItem>>(loader, "CopyItem");
            g_oTblArtifactBuddy = Read<CTableList<StrucCTblArtifactBuddy>>(loader, "ArtifactBuddy");
            g_oTblFightMakeEntityAttr = Read<CTblFightMakeEntityAttr>(loader, "FightMakeEntityAttr");
            g_oTblGameEvent = Read<CTableList<StrucCTblGameEvent>>(loader, "GameEvent");
            g_oTblPassiveSkill = Read<CTableList<StrucCTblPassiveSkill>>(loader, "PassiveSkill");
            g_oTblMoba3v3BuddyUpgrade = Read<CTblMoba3v3BuddyUpgrade>(loader, "Moba3v3BuddyUpgrade");
            g_oTblMoba3v3EntityExp = Read<CTable<StrucCTblMoba3v3EntityExp>>(loader, "Moba3v3EntityExp");
            g_oTblTBParam_Entity = Read<CTblTBParam_Entity>(loader, "TBParam_Entity");
        }

        /// <summary>
        /// The new() constraint requires T, e.g. CTable&lt;StrucCTblStage&gt;, to have a
        /// parameterless constructor.
        /// </summary>
        private static T Read<T>(DataLoader loader, string name) where T : new()
        {
            return loader.LoadXmlObject<T>("Tableload/" + name + ".xml");
        }
    }
}
