using System.Collections.Generic;
using GameData;
using DeepCopy;
using Tableload;

namespace BattleLogic
{
    /// <summary>
    /// Chooses what an AI-driven entity attacks with. Its AI behaviour rows (Tableload BTBehavior,
    /// found through the buddy table's AI behaviour id, or the entity's behaviour id attribute)
    /// are keyed by behaviour name ("default", "pvp", "berserk" …); the current behaviour gives a
    /// weighted prime skill list and a weighted opportunity (powerful) skill list, each
    /// configured as "skillid;probability|skillid;probability", and the combos that follow prime
    /// skills ("primeskillid;skillid,skillid|...").
    /// </summary>
    [Snapshot]
    public class LSBehaviorDirector : LSLogicComponent
    {
        private const string DEFAULT_BEHAVIOR = "default";

        private string m_strBehavior = DEFAULT_BEHAVIOR;
        private int m_nBehaviorId;
        private List<BehaviorActionData> _primeActionData = new List<BehaviorActionData>();
        private List<BehaviorActionData> _oppoActionData = new List<BehaviorActionData>();
        /// <summary>The skills that follow a prime skill, by prime skill id.</summary>
        private Dictionary<int, List<int>> _comboData = new Dictionary<int, List<int>>();
        [IgnoreSnapshot]
        private List<int> m_listTemp = new List<int>();

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            Init(game);
        }

        /// <summary>Reloads the behaviour rows (the entity's template or model changed).</summary>
        public void Init(LSGame game)
        {
            this.game = game;
            m_nBehaviorId = ReadBehaviorId();
            LoadBehavior();
        }

        public override void InitOnGetFromPool(object param)
        {
            m_strBehavior = DEFAULT_BEHAVIOR;
            Init(game);
        }

        public override void ResetOnRecycleByPool()
        {
            m_strBehavior = DEFAULT_BEHAVIOR;
            m_nBehaviorId = 0;
            _primeActionData.Clear();
            _oppoActionData.Clear();
            _comboData.Clear();
        }

        /// <summary>Switches to the named behaviour of the same rows.</summary>
        public void SetBehavior(string behavior)
        {
            m_strBehavior = string.IsNullOrEmpty(behavior) ? DEFAULT_BEHAVIOR : behavior;
            LoadBehavior();
        }

        /// <summary>The behaviour id attribute changed: the rows are looked up again.</summary>
        public void BehaviorChange()
        {
            Init(game);
        }

        /// <summary>The behaviour id attribute when set, else the buddy table's AI behaviour id.</summary>
        private int ReadBehaviorId()
        {
            if (Parent.Attribute != null)
            {
                long id = Parent.Attribute.GetAttr((int)AttrID.role_behaviorId_2);
                if (id > 0)
                    return (int)id;
            }
            if (Parent.TemplateID == 0)
                return 0;
            Tableload.StrucCTblBuddy buddyRow = tablemgr.Instance.g_oTblBuddy.Get(Parent.TemplateID);
            int aiFunctionID;
            if (buddyRow != null && int.TryParse(buddyRow.m_strAIbehavior, out aiFunctionID))
                return aiFunctionID;
            return 0;
        }

        private void LoadBehavior()
        {
            _primeActionData.Clear();
            _oppoActionData.Clear();
            _comboData.Clear();
            if (m_nBehaviorId == 0)
                return;
            List<Tableload.StrucCTblBTBehavior> rows = tablemgr.Instance.g_oTblBTBehavior.Get(m_nBehaviorId);
            if (rows == null)
                return;
            foreach (var row in rows)
            {
                if (row.m_strBehavior == m_strBehavior)
                {
                    ParseActions(row.m_strPrimeSkills, _primeActionData);
                    ParseActions(row.m_strPowerfulSkills, _oppoActionData);
                    ParseCombos(row.m_strComboSkills, _comboData);
                    return;
                }
            }
        }

        private static void ParseActions(string config, List<BehaviorActionData> list)
        {
            if (string.IsNullOrEmpty(config))
                return;
            string[] elems = config.Replace("\"", "").Split('|');
            for (int i = 0; i < elems.Length; i++)
            {
                string[] e = elems[i].Split(';');
                int skillId;
                if (!int.TryParse(e[0], out skillId))
                    continue;
                BehaviorActionData data = new BehaviorActionData();
                data.skillid = skillId;
                float probability;
                data.Probability = e.Length > 1 && float.TryParse(e[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out probability)
                    ? (int)(probability * 100) : 100;
                list.Add(data);
            }
        }

        /// <summary>"primeskillid;skillid,skillid|...": the skills after each prime skill, in order.</summary>
        private static void ParseCombos(string config, Dictionary<int, List<int>> combos)
        {
            if (string.IsNullOrEmpty(config))
                return;
            string[] elems = config.Replace("\"", "").Split('|');
            for (int i = 0; i < elems.Length; i++)
            {
                string[] e = elems[i].Split(';');
                int primeSkillId;
                if (e.Length < 2 || !int.TryParse(e[0], out primeSkillId))
                    continue;
                List<int> skills = new List<int>();
                foreach (string skill in e[1].Split(','))
                {
                    int skillId;
                    if (int.TryParse(skill, out skillId))
                        skills.Add(skillId);
                }
                combos[primeSkillId] = skills;
            }
        }

        private List<BehaviorActionData> GetActions(BehaviorActionType type)
        {
            switch (type)
            {
                case BehaviorActionType.PRIME:
                    return _primeActionData;
                case BehaviorActionType.OPPO:
                    return _oppoActionData;
                default:
                    return null;
            }
        }

        /// <summary>Skills of the action list of this type; null when the behaviour has none (any skill may be used).</summary>
        public List<int> GetActionsSkillListByType(BehaviorActionType type)
        {
            List<BehaviorActionData> actions = GetActions(type);
            if (actions == null || actions.Count == 0)
                return null;
            m_listTemp.Clear();
            for (int i = 0; i < actions.Count; i++)
                m_listTemp.Add(actions[i].skillid);
            return m_listTemp;
        }

        /// <summary>A weighted random skill of the action list of this type (the world's seeded random), or SKL_INVALID.</summary>
        public int GetRandomAttack(BehaviorActionType type)
        {
            List<BehaviorActionData> actions = GetActions(type);
            if (actions == null || actions.Count == 0)
                return GlobleDefine.SKL_INVALID;
            int total = 0;
            for (int i = 0; i < actions.Count; i++)
                total += actions[i].Probability;
            if (total <= 0)
                return GlobleDefine.SKL_INVALID;
            int r = Parent.EntityWorld.GameRandom.Range(0, total);
            for (int i = 0; i < actions.Count; i++)
            {
                r -= actions[i].Probability;
                if (r < 0)
                    return actions[i].skillid;
            }
            return actions[actions.Count - 1].skillid;
        }

        /// <summary>
        /// The first opportunity (powerful) skill that can be cast at the target now, tried
        /// before the random prime pick; SKL_INVALID when none can.
        /// </summary>
        public int GetSpecialAttack(LSEntity self, LSEntity target)
        {
            if (self == null || target == null || self.AISystem == null)
                return GlobleDefine.SKL_INVALID;
            for (int i = 0; i < _oppoActionData.Count; i++)
            {
                int skillId = _oppoActionData[i].skillid;
                if (self.AISystem.CanSkillUse(skillId) && self.AISystem.CanSkillShot(skillId))
                    return skillId;
            }
            return GlobleDefine.SKL_INVALID;
        }

        /// <summary>The table behaviours configure no timed action cycles: always SKL_INVALID.</summary>
        public int GetStataTimeActionAttack(LSEntity self)
        {
            return GlobleDefine.SKL_INVALID;
        }

        /// <summary>
        /// The combo the current behaviour configures after this prime skill (a new one each time,
        /// played from its first skill), or null when it configures none.
        /// </summary>
        public BehaviorComboData CheckComboAction(int primeSkillId)
        {
            List<int> skills;
            if (!_comboData.TryGetValue(primeSkillId, out skills) || skills.Count == 0)
                return null;
            return new BehaviorComboData(skills);
        }

        /// <summary>The table behaviours configure no skill for being knocked down: always false.</summary>
        public bool DoBeAttackLayTimesSkill(int beAttackLayTimes)
        {
            return false;
        }

        /// <summary>The table behaviours configure no parry: always false.</summary>
        public bool IsRandomParry()
        {
            return false;
        }

        public bool IsRandomParryCounter()
        {
            return false;
        }

        /// <summary>Per-frame step of timed skills (none are configured by the table behaviours).</summary>
        public void UpdateTimeSkill()
        {
        }

        public void UpdateFrame()
        {
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSBehaviorDirector src = other as LSBehaviorDirector;
            if (src != null)
            {
                m_strBehavior = src.m_strBehavior;
                m_nBehaviorId = src.m_nBehaviorId;
                _primeActionData.Clear();
                _primeActionData.AddRange(src._primeActionData);
                _oppoActionData.Clear();
                _oppoActionData.AddRange(src._oppoActionData);
                _comboData.Clear();
                foreach (var combo in src._comboData)
                    _comboData.Add(combo.Key, new List<int>(combo.Value));
            }
            base.Overwrite(other);
        }
    }
}
