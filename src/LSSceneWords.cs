/*
 * Runs the skills tied to a battle's word entries. When the half-partner fight starts, it shows
 * the words UI and builds a countdown entry for each word that has a skill, each with its own
 * scene-manager entity to cast from. Each lockstep update counts every entry down and casts its
 * skill at zero, until the fight-over message disables it.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class LSSceneWords : LSBase
    {
        /// <summary>
        /// Set true only by OnFightStart when entries received an entity; OnFightOver clears it.
        /// </summary>
        public bool Enable { get; set; }
        List<RunTimeWordsSkill> RunTimeWordsSkillList = new List<RunTimeWordsSkill>();
        public LSSceneWords(LSGame game) : base(game)
        {
            RegisterMsg();
        }

        void RegisterMsg(){
            RegisterMsg((int)DgMsgID.HalfPartnerFightStart, OnFightStart);
            RegisterMsg((int)DgMsgID.HalfPartnerFightOver, OnFightOver);
        }
        public void UpdateLockstep(){
            if(Enable){
                for (int i = 0; i < RunTimeWordsSkillList.Count; i++)
                {
                    // An entry holding N decrements N times and casts on the next update, then
                    // reloads N, so it fires every N + 1 updates: with N = 45, on updates 46, 92
                    // and so on.
                    if (RunTimeWordsSkillList[i].IntervalTime <= 0)
                    {
                        RunTimeWordsSkillList[i].entity.LsSkill.RequestUseSkill(RunTimeWordsSkillList[i].SkillId, false, true, true);
                        CopyWordInfo wordInfo = DataLayer.Instance.copyWordData.GetWordInfo(RunTimeWordsSkillList[i].WordsId);
                        // useSkillInterval times LS_FRAME_RATE over 1000, truncated: 1500 with a
                        // rate of 30 gives 45.
                        RunTimeWordsSkillList[i].IntervalTime = wordInfo.useSkillInterval * LSDefine.LS_FRAME_RATE / 1000;
                        Global.Messenger.Broadcast(DgMsgID.UIRuntimeWordsSkill, RunTimeWordsSkillList[i]);
                    }
                    else
                    {
                        RunTimeWordsSkillList[i].IntervalTime -= 1;
                    }
                }
            }
        }

        public void OnFightStart()
        {
            // Cleared first so a new fight never keeps the previous fight's entries.
            RunTimeWordsSkillList.Clear();
            if (game.BattleSeedData.words.Count > 0)
                Global.Messenger.Broadcast(DgMsgID.UIShowWords, "UGUI_BattleWordsCtrl", (object)game.BattleSeedData.words);
            for (int i = 0; i < game.BattleSeedData.words.Count; i++)
            {
                var wordInfo = DataLayer.Instance.copyWordData.GetWordInfo(game.BattleSeedData.words[i]);
                // Words with skillId 0 or less are still shown but get no entry.
                if(wordInfo.skillId > 0)
                {
                    //需要释放技能
                    RunTimeWordsSkill info = new RunTimeWordsSkill();
                    info.WordsId = wordInfo.wordId;
                    info.enAffixType = wordInfo.affixType;
                    info.SkillId = wordInfo.skillId;
                    info.eCampKind = wordInfo.camp;
                    //词条技能倒计时数值改成通用单位
                    info.IntervalTime = wordInfo.useSkillInterval * LSDefine.LS_FRAME_RATE / 1000;
                    //切割大世界那边就塞值了
                    RunTimeWordsSkillList.Add(info);
                }
            }

            //创建一个没有模型的根色，用来释放技能
            if (game.CurCopy.GetCopyInfoData().copyTbl.sceneManagerEntityBuddyId > 0)
            {
                GameData.ObjInfo obj = new GameData.ObjInfo();
                obj.vecPos = LSVector.Zero;
                obj.nTemplateID = game.CurCopy.GetCopyInfoData().copyTbl.sceneManagerEntityBuddyId;
                // Each entry gets its own entity at the origin, with that word's camp; without a
                // buddy ID, entries keep a null entity and Enable stays unset.
                for (int i = 0; i < RunTimeWordsSkillList.Count; i++)
                {
                    RunTimeWordsSkillList[i].entity = LSEntityFactory.CreateSceneManager(game.Main_EntityWorld, obj, PredictCreateOption.Default);
                    game.AddEntity(RunTimeWordsSkillList[i].entity);
                    //词条技能的阵营
                    RunTimeWordsSkillList[i].entity.Camp = RunTimeWordsSkillList[i].eCampKind;
                    // Reached only if at least one entry exists.
                    Enable = true;
                }
            }
            
            SetDoEventReturnFlag(false);
        }

        void OnFightOver()
        {
            if (game.BattleSeedData.words.Count > 0)
                Global.Messenger.Broadcast(DgMsgID.UIHideWords, "UGUI_BattleWordsCtrl");

            // Entries stay in the list until the next fight start clears them.
            Enable = false;
            SetDoEventReturnFlag(false);
        }


        /// <summary>
        /// One countdown per skill word; IntervalTime counts the updates left before the next cast.
        /// </summary>
        public class RunTimeWordsSkill
        {
            public int WordsId;
            public EnAffixType enAffixType;
            public int eCampKind;
            public int SkillId;
            public int IntervalTime;

            public LSEntity entity;
        }
    }
}
