/*
 * Builds one shared set of config tables on demand and hands it out through a static accessor. The
 * first read of Instance creates the object and runs Load, which pulls each table by name from the
 * manager layer's data loader. Later reads return that same object until DataPath is set again.
 * Battle code then reads the public table fields directly, as ComboAimData.CheckComboTimesAimAddMp
 * does with comboAimData.
 */
namespace GameData
{
    /// <summary>
    /// Holds every config table a battle reads. The tables load from the XML files under
    /// <see cref="DataPath"/> when <see cref="Instance"/> is first read.
    /// </summary>
    public class DataLayer
    {
        private static string s_dataPath = "data";
        /// <summary>
        /// The one shared instance; it is null before the first read and again after each DataPath
        /// change.
        /// </summary>
        private static DataLayer s_instance;

        /// <summary>
        /// Folder holding the config data (Map/, Table/). Setting it drops the loaded tables, so the
        /// next read of Instance loads them from the new folder.
        /// </summary>
        public static string DataPath
        {
            get { return s_dataPath; }
            set
            {
                s_dataPath = value;
                // Only the static reference is cleared, so code that kept the old DataLayer or one
                // of its tables still sees the old folder's data.
                s_instance = null;
            }
        }

        public static DataLayer Instance
        {
            get
            {
                // The first read after start, or after a DataPath change, pays for loading every
                // table.
                if (s_instance == null)
                {
                    // The field is set before Load runs, so any code reached during loading that
                    // reads Instance gets this object instead of starting another load; tables
                    // further down the list are still null at that point.
                    s_instance = new DataLayer();
                    s_instance.Load();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Load fills these fields right after construction, and each holds whatever LoadTable
        /// returned for its name.
        /// </summary>
        public EntityTempData entityTempData;
        public GameConfigData gameConfigData;
        public MiscData miscData;
        public DoorData doorData;
        public SkillTemplateData skillTplata;
        public SkillLevelTempData skillLevelTplata;
        public SceneConfigData sceneConfigData;
        public SceneDirInfoData sceneDirInfo;
        public BuffTemplateData buffTemplateData;
        public ScenarioData scenarioData;
        public PvmData pvmData;
        public LanguageData languageData;
        public PracticeCourtData practiceCourtData;
        public CommonData commonData;
        public ResListData resListdata;
        public AttrExchangeData attrExchangeData;
        public CopyLevelData copyLevelData;
        public GuildChallConfigData guildChallConfigData;
        public CopyWordData copyWordData;
        public BuddyStarData buddyStartData;
        public AIParamData aiParamData;
        public EntityGroupData entityGroupData;
        public CopyItemDevData copyItemDevData;
        public TowerData townerData;
        public RunningHeroModuleData runningHeroData;
        public ScenarioPerformData performData;
        public OfflinePkModuleData officePkMouduleData;
        public MysteryData mysteryData;
        public MatchModuleData matchModuleData;
        public GuideNewData guideNewData;
        public BuddyDropData buddyDropData;
        public AvatarData avaterData;
        public AudioData audioData;
        public AbyssData abyssData;
        public ComboAimData comboAimData;

        private void Load()
        {
            // ManagerLayer.Instance and its dataLoader must already exist before the first read of
            // Instance.
            DataLoader loader = ManagerLayer.Instance.dataLoader;
            // Each call passes its table's type and a name matching that type, so adding a table
            // takes a field above and one matching LoadTable line here.
            entityTempData = loader.LoadTable<EntityTempData>("EntityTempData");
            gameConfigData = loader.LoadTable<GameConfigData>("GameConfigData");
            miscData = loader.LoadTable<MiscData>("MiscData");
            doorData = loader.LoadTable<DoorData>("DoorData");
            skillTplata = loader.LoadTable<SkillTemplateData>("SkillTemplateData");
            skillLevelTplata = loader.LoadTable<SkillLevelTempData>("SkillLevelTempData");
            // Scene config is not read from a table here; it starts as a freshly constructed
            // object.
            sceneConfigData = new SceneConfigData();
            sceneDirInfo = loader.LoadTable<SceneDirInfoData>("SceneDirInfoData");
            buffTemplateData = loader.LoadTable<BuffTemplateData>("BuffTemplateData");
            scenarioData = loader.LoadTable<ScenarioData>("ScenarioData");
            pvmData = loader.LoadTable<PvmData>("PvmData");
            languageData = loader.LoadTable<LanguageData>("LanguageData");
            practiceCourtData = loader.LoadTable<PracticeCourtData>("PracticeCourtData");
            commonData = loader.LoadTable<CommonData>("CommonData");
            resListdata = loader.LoadTable<ResListData>("ResListData");
            attrExchangeData = loader.LoadTable<AttrExchangeData>("AttrExchangeData");
            copyLevelData = loader.LoadTable<CopyLevelData>("CopyLevelData");
            guildChallConfigData = loader.LoadTable<GuildChallConfigData>("GuildChallConfigData");
            copyWordData = loader.LoadTable<CopyWordData>("CopyWordData");
            buddyStartData = loader.LoadTable<BuddyStarData>("BuddyStarData");
            aiParamData = loader.LoadTable<AIParamData>("AIParamData");
            entityGroupData = loader.LoadTable<EntityGroupData>("EntityGroupData");
            copyItemDevData = loader.LoadTable<CopyItemDevData>("CopyItemDevData");
            townerData = loader.LoadTable<TowerData>("TowerData");
            runningHeroData = loader.LoadTable<RunningHeroModuleData>("RunningHeroModuleData");
            performData = loader.LoadTable<ScenarioPerformData>("ScenarioPerformData");
            officePkMouduleData = loader.LoadTable<OfflinePkModuleData>("OfflinePkModuleData");
            mysteryData = loader.LoadTable<MysteryData>("MysteryData");
            matchModuleData = loader.LoadTable<MatchModuleData>("MatchModuleData");
            guideNewData = loader.LoadTable<GuideNewData>("GuideNewData");
            buddyDropData = loader.LoadTable<BuddyDropData>("BuddyDropData");
            avaterData = loader.LoadTable<AvatarData>("AvatarData");
            audioData = loader.LoadTable<AudioData>("AudioData");
            abyssData = loader.LoadTable<AbyssData>("AbyssData");
            // Loaded last, so anything that calls ComboAimData.CheckComboTimesAimAddMp during
            // loading sees a null table and gets 0.
            comboAimData = loader.LoadTable<ComboAimData>("ComboAimData");
        }
    }
}
