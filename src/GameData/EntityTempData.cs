using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Entity templates (Table/EntityTempData.xml): heroes, monsters and other entities by
    /// template id, missiles, models, commanders, buddy 觉醒 data, and the acting files read on demand.
    /// </summary>
    public class EntityTempData
    {
        /// <summary>One acting file: its actings, looked up by m_strActID.</summary>
        public class ActingFile
        {
            public List<XplActTemplate.StructActTemplate> acts = new List<XplActTemplate.StructActTemplate>();
        }

        /// <summary>Every entity template; an item element named HeroTplData, PitTplData, … is read as that type.</summary>
        public Dictionary<int, EntityTplData> dictEntity = new Dictionary<int, EntityTplData>();
        public Dictionary<int, MissileTplData> dictMissile = new Dictionary<int, MissileTplData>();
        public Dictionary<int, ModelTplData> dictModel = new Dictionary<int, ModelTplData>();
        public Dictionary<int, CommanderTplData> dictCommander = new Dictionary<int, CommanderTplData>();
        public Dictionary<int, BuddyJH> dictBuddyJH = new Dictionary<int, BuddyJH>();
        /// <summary>Template id of the dropped item for each drop (prize) id.</summary>
        public Dictionary<int, int> dictDropPrize = new Dictionary<int, int>();

        private Dictionary<string, Dictionary<string, XplActTemplate.StructActTemplate>> m_dictActingFile = new Dictionary<string, Dictionary<string, XplActTemplate.StructActTemplate>>();
        private HashSet<int> m_setBuddySkillLoaded = new HashSet<int>();

        public EntityTplData GetEntityTempByID(int templateID)
        {
            EntityTplData result;
            dictEntity.TryGetValue(templateID, out result);
            return result;
        }

        public HeroTplData GetheroTempData(int templateID)
        {
            return GetEntityTempByID(templateID) as HeroTplData;
        }

        /// <summary>Monster templates are read with the table, so this is the template lookup.</summary>
        public EntityTplData ParseMonsterData(int templateID)
        {
            return GetEntityTempByID(templateID);
        }

        /// <summary>Makes sure the monster templates of a stage are ready; unknown ids are logged.</summary>
        public void LoadMonsterData(List<int> templateIDs)
        {
            for (int i = 0; i < templateIDs.Count; i++)
            {
                if (ParseMonsterData(templateIDs[i]) == null)
                {
                    LSLog.LogError("EntityTempData: no template " + templateIDs[i]);
                }
            }
        }

        public MissileTplData GetMissileTplData(int templateID)
        {
            MissileTplData result;
            // A missile template is an entity template too (strKind "Missile"); the table may hold it in either dictionary.
            if (!dictMissile.TryGetValue(templateID, out result))
                result = GetEntityTempByID(templateID) as MissileTplData;
            return result;
        }

        public Dictionary<int, ModelTplData> GetModelDatas()
        {
            return dictModel;
        }

        public CommanderTplData GetCommanderTplData(int commanderID)
        {
            CommanderTplData result;
            dictCommander.TryGetValue(commanderID, out result);
            return result;
        }

        public BuddyJH GetBuddyJhByTplID(int templateID)
        {
            BuddyJH result;
            dictBuddyJH.TryGetValue(templateID, out result);
            return result;
        }

        /// <summary>Template id of the item a drop id drops; 0 when unknown.</summary>
        public int GetDropTemplateByPrize(int dropID)
        {
            int result;
            dictDropPrize.TryGetValue(dropID, out result);
            return result;
        }

        /// <summary>Actings of one acting file keyed by act id; empty when the file is missing.</summary>
        public Dictionary<string, XplActTemplate.StructActTemplate> GetSkillActDic(string path)
        {
            Dictionary<string, XplActTemplate.StructActTemplate> dict;
            if (!m_dictActingFile.TryGetValue(path, out dict))
            {
                dict = new Dictionary<string, XplActTemplate.StructActTemplate>();
                ActingFile file = ManagerLayer.Instance.dataLoader.LoadXmlObject<ActingFile>(path);
                foreach (XplActTemplate.StructActTemplate act in file.acts)
                {
                    dict[act.m_strActID] = act;
                }
                m_dictActingFile[path] = dict;
            }
            return dict;
        }

        public XplActTemplate.StructActTemplate GetSkillAct(string path, string actID)
        {
            XplActTemplate.StructActTemplate result = null;
            if (actID != null)
            {
                GetSkillActDic(path).TryGetValue(actID, out result);
            }
            return result;
        }

        /// <summary>Skill actings of a model (Acting/Model/{modelName}.xml).</summary>
        public Dictionary<string, XplActTemplate.StructActTemplate> GetModelSkillActDic(string modelName)
        {
            return GetSkillActDic(XmlFile.GetModelActingPath(modelName));
        }

        public void LoadSkillActingSkill(ModelTplData modelTplData)
        {
            if (modelTplData != null)
            {
                GetModelSkillActDic(modelTplData.strModelName);
            }
        }

        /// <summary>Reads the skill actings of a hero's model once.</summary>
        public void LoadBuddySkill(HeroTplData heroTplData)
        {
            if (heroTplData == null || m_setBuddySkillLoaded.Contains(heroTplData.nTemplateID))
            {
                return;
            }
            GetModelSkillActDic(heroTplData.GetModelName());
            m_setBuddySkillLoaded.Add(heroTplData.nTemplateID);
        }

        /// <summary>Loads a hero's skill actings if LoadBuddySkill has not yet; other templates need none.</summary>
        public void CheckFinishBuddySkillLoad(int templateID)
        {
            LoadBuddySkill(GetheroTempData(templateID));
        }

        /// <summary>Skill-made entities are entity templates like the rest, read with the table for every match type.</summary>
        public void LoadSkillExtandEntity(MatchType matchType)
        {
        }
    }
}
