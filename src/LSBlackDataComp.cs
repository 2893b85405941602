/*
 * Records combat data for an entity: each hit taken is appended to a list with the attacker's
 * GUID, template, kind and damage, and each skill use is stored in a dictionary under a running
 * index. Init and pool recycling both empty the two collections, so a reused instance starts with
 * no records. Overwrite copies both collections from another instance of the same type.
 */
using AbstractVisual;
using DeepCopy;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class LSBlackDataComp : LSLogicComponent
    {
        public List<BeHitInfo> lstBeHitInfo = new List<BeHitInfo>();

        public Dictionary<int, int> dictSkillInfo = new Dictionary<int, int>();

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            lstBeHitInfo.Clear();
            dictSkillInfo.Clear();
        }

        public override void InitOnGetFromPool(object param)
        {
            
        }

        public override void ResetOnRecycleByPool()
        {
            lstBeHitInfo.Clear();
            dictSkillInfo.Clear();
        }

        /// <summary>
        /// Appends one entry per call and never merges repeated hits, so three hits from the same
        /// entity give three list items.
        /// </summary>
        public void DoBeHit(LSEntity entity, int damageNum)
        {
            BeHitInfo info = new BeHitInfo();
            info.nAttackerId = entity.PlayerGUID;
            info.nTemplateId = entity.TemplateID;
            info.nTypeId = entity.Kind;
            info.nNum = damageNum;
            lstBeHitInfo.Add(info);
        }

        /// <summary>
        /// The key is the current count plus one, so the first skill goes under key 1 and the
        /// second under key 2; Dictionary.Add throws if that key is already present.
        /// </summary>
        public void DoUseSkill(int skillId)
        {
            var nId = dictSkillInfo.Count + 1;     
            dictSkillInfo.Add(nId, skillId);
        }

        public override void Destroy()
        {
            base.Destroy();

        }

        public override void Update()
        {
            base.Update();
        }
        public override void Overwrite(LSComponent other)
        {
            // Skips the copy when HasOverwrite reports this instance as already handled. Otherwise
            // it mirrors the source: a null source collection nulls this one, and a non-null one
            // is created here if needed and then filled from the source.
            if (HasOverwrite(this))
                return;

            if (other is LSBlackDataComp)
            {
                LSBlackDataComp o = other as LSBlackDataComp;
                if (o.lstBeHitInfo == null)
                {
                    lstBeHitInfo = null;
                }
                else
                {
                    if (lstBeHitInfo == null)
                        lstBeHitInfo = new List<BeHitInfo>();
                    BattleLogicExtension.Overwrite(lstBeHitInfo, o.lstBeHitInfo);
                }
                if (o.dictSkillInfo == null)
                {
                    dictSkillInfo = null;
                }
                else
                {
                    if (dictSkillInfo == null)
                        dictSkillInfo = new Dictionary<int, int>();
                    GameDataExtension.Overwrite(dictSkillInfo, o.dictSkillInfo);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
