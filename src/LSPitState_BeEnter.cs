/*
 * Plays a pit's enter or exit action and then fires its first skill. OnStateBegin takes an isEnter
 * flag and a key as its first two parameters, parses the template's '|'-separated key,enter,exit
 * groups into two maps and plays the matching action. When the "daiji_03" animation ends, OnUpdate
 * counts down waitFrame, then moves to the fight state and requests the first skill in the list.
 * isEnd is set once that countdown finishes and nothing here clears it, so later entries play
 * nothing.
 */
using System;
using System.Collections.Generic;
using GameData;
using Vector3 = UnityEngine.Vector3;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSPitState_BeEnter : LSEntityState
    {
        Dictionary<int, string> enterActions;
        Dictionary<int, string> exitActions;

        /// <summary>
        /// Once true, OnStateBegin returns early and the countdown stops, unless an Overwrite
        /// copies false back in.
        /// </summary>
        bool isEnd = false;
        /// <summary>
        /// Updates to wait after daiji_03 ends; it is not restored between entries.
        /// </summary>
        int waitFrame = 5;
        bool waitSkill = false;

        public LSPitState_BeEnter()
        {

        }
        public LSPitState_BeEnter(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
            this.isEnd = false;
        }

        void ParseData()
        {
            enterActions = new Dictionary<int, string>();
            exitActions = new Dictionary<int, string>();
            PitTplData pitData = DataLayer.Instance.entityTempData.GetEntityTempByID(this.Parent.TemplateID) as GameData.PitTplData;
            if (pitData != null)
            {
                // For "1,inA,outA|2,inB,outB" this yields enterActions {1: inA, 2: inB} and
                // exitActions {1: outA, 2: outB}; groups without exactly three fields are skipped,
                // and a repeated key keeps its last group.
                var datas = pitData.strChangeStates.Replace("\"", "").Split('|');

                if (datas != null)
                {
                    for (int i = 0; i < datas.Length; i++)
                    {
                        string[] strs = datas[i].Replace("\"", "").Split(',');
                        if (strs != null && strs.Length == 3)
                        {
                            // int.Parse throws on a key that is not a whole number.
                            var key = int.Parse(strs[0]);
                            enterActions[key] = strs[1];
                            exitActions[key] = strs[2];
                        }
                    }
                }
            }
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            if (isEnd)return;
            // Without both parameters nothing is parsed or played.
            if (parameter == null || parameter.Length < 2) return;
            bool isEnter = (bool)parameter[0];
            int key = (int)parameter[1];
            ParseData();

            string action = GetActionName(isEnter, key);
            beHitEntityActingData = BehaviorData.GetSkillActing(action);
            Parent.Behavior.PlayAct(beHitEntityActingData, false, 0, false);
            


        }
                
        string GetActionName(bool isEnter, int key)
        {
            if (isEnter)
            {
                if (enterActions.ContainsKey(key))
                    return enterActions[key];
            }
            else
            {
                if (exitActions.ContainsKey(key))
                    return exitActions[key];
            }
            // An unknown key gives an empty action name.
            return "";
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            CheckCastSkill();
        }

        public override void OnAnimateEnd(string strName)
        {
            base.OnAnimateEnd(strName);
            if(strName.Equals("daiji_03"))
            {
                waitSkill = true;
            }
        }

        void CheckCastSkill()
        {
            if (!isEnd && waitSkill)
            {
                // Counting down from 5, the skill request happens on the fifth update after
                // daiji_03 ends.
                waitFrame--;
                if (waitFrame <= 0)
                {
                    // isEnd and waitSkill are set before the list check, so an empty list still
                    // ends the countdown for good.
                    isEnd = true;
                    waitSkill = false;
                    List<int> list = this.Parent.LsSkill.GetSkillList();
                    // A null or empty skill list casts nothing.
                    if (list != null && list.Count > 0)
                    {
                        
                        GotoBrotherState(LSDef.STATE_ENTITY_FIGHT1);
                        this.Parent.LsSkill.RequestUseSkill(list[0]);
                    }
                }
            }
        }
                
        public override void Overwrite(LSState other)
        {
            {
                if (HasOverwrite(this)) return;
                if (other is LSPitState_BeEnter)
                {
                    LSPitState_BeEnter source = (other as LSPitState_BeEnter);
                isEnd = source.isEnd;
                waitFrame = source.waitFrame;
                waitSkill = source.waitSkill;
                // The maps are overwritten into this instance's own dictionaries, created when
                // missing; a null source map clears the target.
                if(source.enterActions==null){enterActions=null;}
                else{if (enterActions == null) enterActions = new Dictionary<int, string>(); GameDataExtension.Overwrite(enterActions, source.enterActions);}
                if(source.exitActions==null){exitActions=null;}
                else{if (exitActions == null) exitActions = new Dictionary<int, string>(); GameDataExtension.Overwrite(exitActions, source.exitActions);}
                }
                base.Overwrite(other);
            Overwrite_Custom(other);
            }
        }
    }
}
