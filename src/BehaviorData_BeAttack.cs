/*
 * Holds the per-entity state of a hit reaction: the last velocity, the attacker and its owner by
 * net ID, the frame the current state started, a hit-back flag, a current step name, and four
 * nested records for normal, throw, lay and ground-bounce reactions. Init must run before
 * OverrideData, because OverrideData writes into the four nested objects that Init creates.
 * OverrideData and Overwrite both copy another instance's state into this one. Reset clears only
 * the scalar fields.
 */
using GFramework;
using GameData;
using static GameData.XplCommon.AttackPhysEffect;

namespace BattleLogic
{
    /// <summary>
    /// 受击流程的数据，当前状态，上一个速度等
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_BeAttack : BehaviorDataBase
    {
        private LSVector m_vecLastVel = LSVector.Zero;
        private long attackerNetID = 0;
        private long attackerOwnerNetID = 0;
        private int curStateStartFrame = 0;
        private bool hitBack = false;
        private string curStep = null;
        /// <summary>
        /// These are public nested records. Init fills each with a new instance, Overwrite can set
        /// each to null to mirror a source whose record is null, and Reset leaves all four as they
        /// are.
        /// </summary>
        public BeAttackNormal BeAttackNormalData; //对数据再深层拍平更彻底
        public BeAttackThrow BeAttackThrowData;
        public BeAttackLay BeAttackLayData;
        public BeAttackGroundBounce GroundBounceData;

        public override void Init(LSGame game, LSEntity parent)
        {
            base.Init(game, parent);
            BeAttackNormalData = new BeAttackNormal();
            BeAttackThrowData = new BeAttackThrow();
            BeAttackLayData = new BeAttackLay();
            GroundBounceData = new BeAttackGroundBounce();
        }

        public LSVector VecLastVel
        {
            get { return m_vecLastVel; }
            set { m_vecLastVel = value; }
        }

        public long AttackerNetID
        {
            get { return attackerNetID; }
            set { attackerNetID = value; }
        }

        public long AttackerOwnerNetID
        {
            get { return attackerOwnerNetID; }
            set { attackerOwnerNetID = value; }
        }


        public int CurStateStartFrame
        {
            get { return curStateStartFrame; }
            set { curStateStartFrame = value; }
        }

        public bool HitBack
        {
            get { return hitBack; }
            set { hitBack = value; }
        }

        public string CurStep
        {
            get { return curStep; }
            set { curStep = value; }
        }

        public override void Reset()
        {
            base.Reset();
            m_vecLastVel = LSVector.Zero;
            attackerNetID = 0;
            attackerOwnerNetID = 0;
            curStateStartFrame = 0;
            hitBack = false;
            curStep = null;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            // Copies every scalar field, then lets each nested record copy its counterpart, so the
            // four objects here keep their identity rather than being replaced. This needs
            // componentData to be a BehaviorData_BeAttack whose nested records are not null.
            var data = componentData as BehaviorData_BeAttack;
            m_vecLastVel = data.m_vecLastVel;
            attackerNetID = data.attackerNetID;
            attackerOwnerNetID = data.attackerOwnerNetID;
            curStateStartFrame = data.curStateStartFrame;
            hitBack = data.HitBack;
            curStep = data.curStep;
            BeAttackNormalData.OverrideData(data.BeAttackNormalData);
            BeAttackThrowData.OverrideData(data.BeAttackThrowData);
            BeAttackLayData.OverrideData(data.BeAttackLayData);
            GroundBounceData.OverrideData(data.GroundBounceData);
        }
        
        public override void Overwrite(EntityComponentData other)
        {
            // Returns at once when LSBase.HasOverwrite(this) is true, so base.Overwrite and
            // Overwrite_Custom are skipped as well.
            if (LSBase.HasOverwrite(this))return;

            // The field copy runs only for a source of this same type. For any other type, only
            // base.Overwrite and Overwrite_Custom run.
            if (other is BehaviorData_BeAttack)
            {
                var data = other as BehaviorData_BeAttack;
                // The velocity goes through GameDataExtension.Overwrite and its result is stored,
                // while the other scalars are plain assignments.
                m_vecLastVel = GameDataExtension.Overwrite(m_vecLastVel, data.m_vecLastVel);
                attackerNetID = data.attackerNetID;
                attackerOwnerNetID = data.attackerOwnerNetID;
                curStateStartFrame = data.curStateStartFrame;
                hitBack = data.hitBack;
                curStep = data.curStep;
                // Each nested record follows the source. A null record in the source makes it null
                // here; otherwise a missing local record is created first and then overwritten in
                // place.
                if (data.BeAttackNormalData == null)
                {
                    BeAttackNormalData = null;  
                }
                else
                {
                    if (BeAttackNormalData == null) BeAttackNormalData = new BeAttackNormal();
                    BeAttackNormalData.Overwrite(data.BeAttackNormalData);
                }
                if (data.BeAttackThrowData == null)
                {
                    BeAttackThrowData = null;  
                }
                else
                {
                    if (BeAttackThrowData == null) BeAttackThrowData = new BeAttackThrow();
                    BeAttackThrowData.Overwrite(data.BeAttackThrowData);
                }    
                if (data.BeAttackLayData == null)
                {
                    BeAttackLayData = null;  
                }
                else
                {
                    if (BeAttackLayData == null) BeAttackLayData = new BeAttackLay();
                    BeAttackLayData.Overwrite(data.BeAttackLayData);
                }    
                if (data.GroundBounceData == null)
                {
                    GroundBounceData = null;  
                }
                else
                {
                    if (GroundBounceData == null) GroundBounceData = new BeAttackGroundBounce();
                    GroundBounceData.Overwrite(data.GroundBounceData);
                }          
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
