/*
 * Keeps a knocked-down entity lying on the ground for a time read from its attributes.
 * OnStateBegin reads attacker, facing and damage from the parameter array, and registers monsters
 * and summons with the ground pick manager at their current position. It also turns on lay
 * protection and the ground-attack window, plays Lay_01 and may slide the entity. Counting starts
 * only after the clip ends: OnUpdate then ticks the lay and freedom timers, frees attack and
 * movement once freedom time runs out, and goes to GotUp when lay time is spent and the acting has
 * ended. OnStateEnd undoes the registration and the flags.
 */
using DeepCopy;
using GameData;
using libLockstep;
using System;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_Lay : LSEntityState_BaseBeAttack
    {
        /// <summary>
        /// Position at entry, used both to add and to remove the entity from the ground pick
        /// manager. Removal therefore uses the same spot even after sliding.
        /// </summary>
        LSVector targetPos;
        public LSEntityStateBeAttack_Lay() { }
        public LSEntityStateBeAttack_Lay(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        { }

        #region override

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // Reset before the parameter check, so a state that bails out to BeatEmpty keeps no
            // timers from an earlier lay.
            data.BeAttackLayData.Reset();
            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                return;
            }

            targetPos = Parent.Transform.Pos;

            EntityTempData tpldata = DataLayer.Instance.entityTempData;
            EntityTplData tpl = tpldata.GetEntityTempByID(Parent.TemplateID);
            if (tpl != null && (tpl.strKind == "MonsterEntity" || tpl.strKind == "SummonEntity"))
            {
                game.GroundPickManager.AddGroundEntity(Parent, targetPos);
            }
            //进入倒地状态就有无敌
            Parent.CountProtectComp.SetProtect(Parent.Attribute.LayProtect);
            Parent.Attribute.IsOnGround = true;
            Behavior.InLay = true;
            data.CurStep = null;

            // 倒地时间
            data.BeAttackLayData.layTime = (int)Parent.Attribute.GetAttr(AttrID.Attr_Lay_Time);
            // 倒地自由时间
            data.BeAttackLayData.freedomTime = (data.BeAttackLayData.layTime * DataLayer.Instance.gameConfigData.m_nLayFreedomTime) / 1000;
            //倒地后可被地面攻击动作的窗口期
            if (!Parent.Attribute.GroundProtect)
                Parent.CountProtectComp.SetCanBeAttackByGroundAttackingTime((data.BeAttackLayData.layTime * DataLayer.Instance.gameConfigData.m_nGroundAttackTime) / 1000);

            BeHitEntityActing curActing = Behavior.GetCurHitActing();
            if (curActing == null)
            {
                GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                return;
            }

            // Slot 1 is the attacker id and slot 2 the facing. With five entries, slot 3 is the
            // owner id and slot 4 the damage; with four entries, slot 3 is the damage.
            if (parameter.Length >= 3 && parameter[1] != null && parameter[2] != null)
            {
                data.AttackerNetID = (long)parameter[1];
                data.AttackerOwnerNetID = data.AttackerNetID;
                hitBack = (bool)parameter[2];
            }

            LSDamageData damageData = new LSDamageData();
            if (parameter.Length == 5)
            {
                /// 攻击者ownerID
                data.AttackerOwnerNetID = (long)parameter[3];
                damageData = (LSDamageData)parameter[4];
            }
            else if (parameter.Length == 4)
            {
                damageData = (LSDamageData)parameter[3];
            }

            // A dead entity starts its death right away, but the steps below still run.
            if (!Parent.Attribute.IsAlive)
            {
                /// 搓击倒地，滑行阶段就会死，需要马上停止滑动
                Parent.Transform.StopPhysicalTranslate();
                Parent.Behavior.DoDead(DeadType.HitBack, Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerOwnerNetID));
            }

            PlayBehitActingAnim("Lay_01", false, hitBack);

            // The push slides to a stop on the ground drag, as in the other ground reactions.
            if (curActing.beHitActingData != null && !curActing.beHitActingData.m_bnotSlide)
                Parent.Transform.StartSliding(curActing.beHitActingData.m_nGroundDrag * 10000 / Config.FRAME_RATE);

            // Sends the DoLay command to the entity with the DownDown dispatch direction.
            Parent.ProcessMsg((int)EntityMessage.EntityCommand_DoLay, MsgDispatchDir.DownDown);

            DoActBegin(curActing.beHitActingData, damageData);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            EntityTempData tpldata = DataLayer.Instance.entityTempData;
            EntityTplData tpl = tpldata.GetEntityTempByID(Parent.TemplateID);
            if (tpl != null && (tpl.strKind == "MonsterEntity" || tpl.strKind == "SummonEntity"))
                game.GroundPickManager.RemoveGroundEntity(Parent, targetPos, 2, 2);

            Parent.CountProtectComp.SetProtect(false);
            Parent.Attribute.IsOnGround = false;
            Behavior.InLay = false;
            Parent.CountProtectComp.SetCanBeAttackByGroundAttackingTime(0);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!data.BeAttackLayData.animationEnd)
                return;
            // 倒地状态结束,进入gotup
            if (data.BeAttackLayData.layTime >= 0)
            {
                data.BeAttackLayData.layTime--;
            }
            if (data.BeAttackLayData.layTime < 0)
            {
                if (Parent.BehaviorData.CurActing.bIsActingEnd)
                {
                    GotoBrotherState((int)EntityStateType.Behavior_BeHit_GotUp, hitBack);
                }
            }

            if (data.BeAttackLayData.freedomTime >= 0)
            {
                data.BeAttackLayData.freedomTime--;
            }
            // bFreedom makes this switch happen once. After it, ackFree and runFree stay set while
            // the entity is still lying.
            if (!data.BeAttackLayData.bFreedom && data.BeAttackLayData.freedomTime < 0)
            {
                data.BeAttackLayData.bFreedom = true;
                ackFree = true;
                runFree = true;
            }
        }
        public override void OnAnimateEnd(string strName)
        {
            // 倒地动作播放完成
            data.BeAttackLayData.animationEnd = true;
        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            /// lay被动作播放完了不需要回到默认状态，还在继续倒地
        }

        #endregion
        #region 自定义

        #endregion

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            if (other as LSEntityStateBeAttack_Lay != null)
            {
                LSEntityStateBeAttack_Lay otherState = other as LSEntityStateBeAttack_Lay;
                // targetPos is the only field this class holds; the timers live in data.
                targetPos = targetPos.Overwrite(otherState.targetPos);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
