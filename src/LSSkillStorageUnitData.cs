/*
 * Holds one entry of a skill's charge queue: the skill ID and type, the charge value and stage
 * reached, press and acting flags, and hit and damage counters. The data constructor fills it from
 * the skill's level config and charge-stage list and marks it in use; the parameterless one leaves
 * every field at its default. OverrideData and Overwrite copy all sixteen public fields from
 * another entry, Overwrite only when HasOverwrite(this) is false.
 */
using GameData;
using GFramework;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 技能蓄力队列单元数据
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSSkillStorageUnitData:  ISnapshotData, ILSEntityPredict
    {
        public int skillId;  // 技能ID 
        
        public int curStorageValue = 0; // 该项蓄力的总蓄力值

        // 表示蓄力值
        public const int SINGLE_VALUE = 10000;

        /// <summary>
        /// Each stage, stage 0 included, adds SINGLE_VALUE; e.g. maxStage 2 gives (2 + 1) * 10000 =
        /// 30000.
        /// </summary>
        public int MaxValue
        {
            get { return (maxStage + 1) * SINGLE_VALUE; }
        }
        
        public bool isInUse;  // 该该技能单元是否在使用中 
        /// <summary>
        /// Left unset by the data constructor, so a new entry starts false. In this class, only the
        /// copy methods write it.
        /// </summary>
        public bool inCharging;
        public bool isStorageMax = false; // 是否蓄满
        public bool isPress = false;// 标志键盘按下还是松开 
        public bool playingBeginActing = false;// 是否播放开始Action 
        public int skillSort = 0; // 技能类型 
        public int curStorageChangeValue = 0;//检测玩家在蓄力的过程中按键状态
        public int curStage = 0; // 该技能当前所处蓄力阶段
        public int maxStage = 0; // 该技能蓄力阶段数 
        public int saveSkillId= 0; // 被反弹技能的id

        public int beHitTimes = 0; // 戒攻目标个数 
        public int lostHpPercent;// 造成伤害的万分比 
        public int beginChargeLostHpPercent;// 开始蓄力改变状态的万分比 

        public LSSkillStorageUnitData()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="skillData"></param>
        /// <param name="_skillStorageData"></param>
        public LSSkillStorageUnitData( 
            SkillLevelBaseData skillData, SkillChargeData _skillStorageData)
        {

            // A new entry starts uncharged at stage 0 with the key released, and it ends marked in
            // use.
            curStorageValue = 0;
            isStorageMax = false;
            isPress = false;
            curStorageChangeValue = 0;
            curStage = 0;
            maxStage = 0;
            
            // skillData.configData must be non-null. Its m_nskillid is also the key for the
            // template lookup below.
            skillId = skillData.configData.m_nskillid;
            //读取技能类型
            SkillTemplateData skillTplData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew skillItem = null;
            // Only level 1 of the template is read; if GetSkillData returns false, skillSort keeps
            // 0.
            if (skillTplData.GetSkillData(skillId, 1, ref skillItem))
            {
                skillSort = skillItem.m_nSort;
            }

            curStorageValue = 0;
            isStorageMax = false;
            isPress = false;
            //根据技能阶段数据设置技能蓄力层数
            maxStage = _skillStorageData.SkillChargeStageDataList.Count - 1;
            playingBeginActing = false;
            inBeginActingUnpress = false;
            isInUse = true;
        }

        public bool inBeginActingUnpress = false;// 是否播放特殊: 开始蓄力bottun抬起 

        /// <summary>
        /// 事例化数据 
        /// </summary>
        /// <param name="data"></param>
        public void OverrideData(object data)
        {
            // data must be an LSSkillStorageUnitData, because the as-cast result is dereferenced
            // unchecked. Every field is copied, with no HasOverwrite guard and no Overwrite_Custom
            // call.
            var entityData = data as LSSkillStorageUnitData;
            skillId = entityData.skillId;
            inCharging = entityData.inCharging;
            skillSort = entityData.skillSort;
            curStorageValue = entityData.curStorageValue;
            isStorageMax = entityData.isStorageMax;
            isPress = entityData.isPress;
            curStorageChangeValue = entityData.curStorageChangeValue;

            curStage = entityData.curStage;
            maxStage = entityData.maxStage;
            saveSkillId = entityData.saveSkillId;
            beHitTimes = entityData.beHitTimes;
            lostHpPercent = entityData.lostHpPercent;
            beginChargeLostHpPercent = entityData.beginChargeLostHpPercent;
            playingBeginActing = entityData.playingBeginActing;
            inBeginActingUnpress = entityData.inBeginActingUnpress;
            isInUse = entityData.isInUse;
        }

        /// <summary>
        /// Copies the same fields as OverrideData, but not when HasOverwrite(this) is true, and
        /// ends with Overwrite_Custom.
        /// </summary>
        public virtual void Overwrite(LSSkillStorageUnitData other)
        {
            if(OverwriteManager.HasOverwrite(this))
                return ;

            skillId = other.skillId;
            isInUse = other.isInUse;
            inCharging = other.inCharging;
            skillSort = other.skillSort;
            curStorageValue = other.curStorageValue;
            isStorageMax = other.isStorageMax;
            isPress = other.isPress;
            curStorageChangeValue = other.curStorageChangeValue;
            curStage = other.curStage;
            maxStage = other.maxStage;
            saveSkillId = other.saveSkillId;
            beHitTimes = other.beHitTimes;
            lostHpPercent = other.lostHpPercent;
            beginChargeLostHpPercent = other.beginChargeLostHpPercent;
            playingBeginActing = other.playingBeginActing;
            inBeginActingUnpress = other.inBeginActingUnpress;

            Overwrite_Custom(other);
        }
    }
}
