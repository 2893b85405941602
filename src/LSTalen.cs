/*
 * Turns a list of talent IDs into three lookups that other code reads: skill-trigger seeds
 * (talent, trigger skill, buff), auto-buff seeds, and a map from old skill ID to new skill ID.
 * Each ID is resolved through the buddy star data template; IDs with no template are skipped. Init
 * and InitOnGetFromPool both build the lookups through InitData, and ResetOnRecycleByPool empties
 * them, so a pooled instance starts from empty each time. Overwrite copies all four collections
 * from another instance for snapshots.
 */
using System.Collections.Generic;
using libLockstep;
using GFramework;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSTalen:LSLogicComponent
    {
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            this.InitData(obj);
        }

        private void InitData(object obj)
        {
            // A null parameter leaves every collection as it was. Any non-null value must be a
            // List<int>, or the cast throws.
            if (obj == null) return;

            var talentList = (List<int>)obj;
            // Keeps a reference to the caller's list rather than a copy, so a later Clear on
            // recycle empties that same list object.
            this.talenIdList = talentList;

            if (talentList == null) return;

            for (int i = 0; i < talentList.Count; i++)
            {
                GameData.LSTalenSeed talenSeed;
                talenSeed = new GameData.LSTalenSeed();

                var tpl = this.buddyStarData.GetBuddyTalenTpl(talentList[i]);
                if (tpl == null) continue;

                // One talent can fill more than one role: each of the checks below is tested on
                // its own, so it may go into both seed lists and also add a skill replacement.
                if (tpl.bSkillBuffy)
                {
                    talenSeed.talenID = tpl.nTalenID;
                    talenSeed.skillID = tpl.nTriggerSKill;
                    talenSeed.buffID = tpl.nActiveBuffyID;
                    skillTalenSeedList.Add(talenSeed);
                }
                if(tpl.nAutoBuffID != 0)
                {
                    talenSeed.talenID = tpl.nTalenID;
                    talenSeed.autoBuffID = tpl.nAutoBuffID;
                    autoTalenSeedList.Add(talenSeed);
                }
                if (tpl.nOldSkillID>0 && tpl.nNewSkillID > 0)
                {
                    // The first talent to replace a given old skill wins. A later talent naming
                    // the same old skill only logs an error, and its mapping is dropped.
                    if(!changeSkillDic.ContainsKey(tpl.nOldSkillID))
                        changeSkillDic.Add(tpl.nOldSkillID, tpl.nNewSkillID);
                    else
                    {
                        LSLog.LogError("talent "+ talentList[i].ToString()+ " has exist");
                        continue;
                    }  
                }
            }
        }

        public override void InitOnGetFromPool(object param)
        {
            // Only InitData runs here, so entries would build up if the reset on recycle had not
            // emptied the collections first.
            this.InitData(param);
        }

        public override void ResetOnRecycleByPool()
        {
            // Emptying all four collections is what lets the next InitOnGetFromPool start clean.
            this.skillTalenSeedList.Clear();
            this.autoTalenSeedList.Clear();
            this.talenIdList.Clear();
            this.changeSkillDic.Clear();
        }

        public override void PostInit()
        {
            base.PostInit();
        }


        public override void Update()
        {
            base.Update();
        }       

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
        }
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
        }

        private GameData.BuddyStarData buddyStarData
        {
            // Reads the data layer each time it is accessed instead of keeping a reference.
            get{ return GameData.DataLayer.Instance.buddyStartData; }
        }

        public override void Overwrite(LSComponent other)
        {
            // Guards against copying twice. Each collection is then made to match the source, with
            // null copied as null and a missing local instance created first.
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSTalen)
            {
                LSTalen com = (LSTalen)other;

                if (com.skillTalenSeedList == null)
                {
                    skillTalenSeedList = null;
                }
                else
                {
                    if (skillTalenSeedList == null) skillTalenSeedList = new List<GameData.LSTalenSeed>();
                    GameData.GameDataExtension.Overwrite(skillTalenSeedList, com.skillTalenSeedList);
                }
                if (com.autoTalenSeedList == null)
                {
                    autoTalenSeedList = null;
                }
                else
                {
                    if (autoTalenSeedList == null) autoTalenSeedList = new List<GameData.LSTalenSeed>();
                    GameData.GameDataExtension.Overwrite(autoTalenSeedList, com.autoTalenSeedList);
                }
                if (com.talenIdList == null)
                {
                    talenIdList = null;
                }
                else
                {
                    if (talenIdList == null) talenIdList = new List<int>();
                    GameData.GameDataExtension.Overwrite(talenIdList, com.talenIdList);
                }
                if (com.changeSkillDic == null)
                {
                    changeSkillDic = null;
                }
                else
                {
                    if (changeSkillDic == null) changeSkillDic = new Dictionary<int, int>();
                    GameData.GameDataExtension.Overwrite(changeSkillDic, com.changeSkillDic);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        /// <summary>
        /// Filled for talents whose template has bSkillBuffy set.
        /// </summary>
        public List<GameData.LSTalenSeed> skillTalenSeedList = new List<GameData.LSTalenSeed>();
        /// <summary>
        /// Filled for talents with a non-zero nAutoBuffID.
        /// </summary>
        public List<GameData.LSTalenSeed> autoTalenSeedList = new List<GameData.LSTalenSeed>();
        public List<int> talenIdList = new List<int>();
        /// <summary>
        /// Keyed by old skill ID, holding the new skill ID; it only gets entries where both IDs are
        /// positive.
        /// </summary>
        public Dictionary<int, int> changeSkillDic = new Dictionary<int, int>();
    }
}
