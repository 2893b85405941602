/*
 * Runs the hero's explosion state for a set number of frames. On begin it reads the keep frames
 * from the parent LSHeroSpecialState and adds the configured buff. It broadcasts the start with
 * the duration in seconds, extends protection time and tints the body with the skill's color. When
 * the hero is airborne it applies the skill's shock and plays the skill's first action. OnUpdate
 * counts the frames down, flags the parent and moves to the Normal sibling, while OnStateEnd
 * disables ghosting, broadcasts the end and restores a white material color.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData;
using DeepCopy;
using StructSkillTemplateNew = GameData.XplSkillTemplateNew.StructSkillTemplateNew;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroSpecialState_Aeration : LSEntityState
    {
        /// <summary>
        /// Skill looked up by the template's skill ID; DoShock reads its first acting entry.
        /// </summary>
        private LSBaseSkill baseSkill;

        /// <summary>
        /// Frames left before returning to Normal; zero means no countdown is running.
        /// </summary>
        private int waitToNormal = 0;

        public LSHeroSpecialState_Aeration()
        {

        }

        public LSHeroSpecialState_Aeration(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        public LSHeroSpecialState_Aeration(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {

        }


        protected override void OnStateInit()
        {

        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // The parent must be an LSHeroSpecialState, because the direct cast throws otherwise.
            LSHeroSpecialState parentState = (LSHeroSpecialState)GetParentState();
            waitToNormal = parentState.GetAerationKeepFrame();
            OnAddBuff(parentState.ExplodeData.buffID);

            // Float division keeps fractional seconds in the broadcast duration, where integer
            // division would truncate them.
            Broadcast(BuffMsg.msg_aerationbegin, Parent.PlayerGUID, (float)parentState.GetAerationKeepFrame() / LSDefine.LS_FRAME_RATE);

            Parent.CountProtectComp.AppendProtectTime(DataLayer.Instance.gameConfigData.g_nExplodeProtectAddTime.Value);

            // The first parameter should be the template passed on by
            // LSHeroSpecialState.OnGotoExplode; any other type gives null here.
            StructSkillTemplateNew skillInfo = parameter[0] as StructSkillTemplateNew;

            baseSkill = Parent.LsSkill.GetSkill((int)skillInfo.m_nSkillID);

            //使用技能的颜色变化
            Parent.Visual.SetRendererMaterialColor(skillInfo.m_cBodyColor);

            DoShock(skillInfo);
        }

        /// <summary>
        /// Applies the skill's shock only when the entity is in the air and the skill has at least
        /// one acting entry. Extra data [15, 200] shocks around with 15, adds 200 gravity and plays
        /// the action. Extra data [0, ...] returns before the action plays or the skill class is
        /// set. Missing extra data or physics effects skip straight to the action.
        /// </summary>
        private void DoShock(StructSkillTemplateNew skillInfo)
        {
            if (skillInfo == null)
                return;

            if (!Parent.Transform.InAir) return;

            if (baseSkill.SkillActingList == null) return;

            if (baseSkill.SkillActingList.Count == 0)
                return;

            if (baseSkill.SkillActingList[0].m_oAttackPhysEffects != null)
            {
                // Only the first physics effect of the first acting entry is used.
                Parent.Attribute.SetAttackPhysData(baseSkill.SkillActingList[0].m_oAttackPhysEffects[0]);

                if (skillInfo.m_arrExtraData != null && skillInfo.m_arrExtraData.Count > 0)
                {
                    //膨胀技能特殊逻辑
                    int addVelocity = skillInfo.m_arrExtraData[0];
                    if (addVelocity != 0)
                    {
                        Parent.Behavior.DoShockAround(addVelocity);
                    }
                    else
                    {
                        return;
                    }

                    if (skillInfo.m_arrExtraData.Count > 1)
                    {
                        int addheight = skillInfo.m_arrExtraData[1];
                        Parent.Transform.AddGravity(addheight);
                    }
                }
            }

            // 播放动画
            Parent.Behavior.PlayAct(baseSkill.SkillActingList[0]);

            Parent.Attribute.SetAttackSkillClass(skillInfo.m_emSkillClass);
        }

        /// <summary>
        /// Adds an instant, skill-sourced buff that starts on the current frame, with this entity's
        /// BuddyID as trigger and all damage values at zero. IDs of 0 or less are ignored, and so
        /// is an entity with no buff system.
        /// </summary>
        public void OnAddBuff(int buffID)
        {

            if (buffID > 0)
            {
                SBuffAddContext context = SBuffAddContext.New();
                context.nBuffID = buffID;
                context.nStartFrame = Parent.EntityWorld.GetFrameIndex();
                context.eTypeUse = eUseType.Instance;
                // Each call builds a fresh path list, so contexts never share one.
                context.addPath = new List<eSrcPath>();
                context.addPath.Add(eSrcPath.Src_Skill);
                context.triggerNetID = Parent.BuddyID;
                context.nBufferDamage = 0;
                context.nOrgAllDamage = 0;
                context.defaultOverlayCount = 0;
                if (Parent.BuffSystem != null) Parent.BuffSystem.AddBuff(context);
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            if (Parent.GhostingComp != null) Parent.GhostingComp.OnGhostDisable();
            Broadcast(BuffMsg.msg_aerationend, Parent.PlayerGUID);
            //恢复材质球颜色
            Parent.Visual.SetRendererMaterialColor(new LColor(1, 1, 1, 1));
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // With a keep time of 3, the updates take the count to 2, 1 and 0, and the switch
            // happens on the third update. A keep time of 0 or less never counts down, so the
            // state lasts until something else leaves it.
            if (waitToNormal > 0)
            {
                waitToNormal--;
                if (waitToNormal == 0)
                {
                    LSHeroSpecialState parentState = (LSHeroSpecialState)GetParentState();
                    // The parent is marked before the switch; other exits from this state leave
                    // the flag unchanged.
                    parentState._bWaitToNormal = true;
                    GotoBrotherState((int)LSEntityStateType.NormalState);
                }
            }
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroSpecialState_Aeration)
            {
                LSHeroSpecialState_Aeration o = other as LSHeroSpecialState_Aeration;
                if (o.baseSkill == null) baseSkill = null;
                else
                {
                    // A missing skill is created with the source's runtime type through Activator,
                    // so subclass fields are copied too; that type needs a public parameterless
                    // constructor.
                    if (baseSkill == null) baseSkill = System.Activator.CreateInstance(o.baseSkill.GetType()) as LSBaseSkill;
                    baseSkill.Overwrite(o.baseSkill);
                }
                waitToNormal = o.waitToNormal;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
