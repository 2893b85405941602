using GameData;
using System.Collections.Generic;
using Tableload;

namespace BattleLogic
{
    public class LSBoxing : LSComponent
    {
        private enum LSBoxKing
        {
            LS_NormalAttack = 1,
            LS_JumpAttack,
            LS_ItemAttack,
            LS_nTempAttack,
        }
        int nMaxBoxingNum;
        int nAddBoxingNum;
        int nItemUse;
        int nTempAttack;
        List<int> listCheck;
        bool m_bHasUseItemAdd;     //是否有使用未重置的连击提升道具
        int m_nComboCount = 0;
        float m_bDeltaTimeClear;
        bool m_bInCombo = false;
        int m_fComboOverTime;
        public void Reset()
        {
            nMaxBoxingNum = DataLayer.Instance.gameConfigData.m_nMaxBoxingTimes;
            m_bDeltaTimeClear = DataLayer.Instance.gameConfigData.m_fBoxingDeltaClearTime;
            nAddBoxingNum = 0;
            m_bHasUseItemAdd = false;

            nItemUse = (int)LSBoxKing.LS_ItemAttack;
            nTempAttack = (int)LSBoxKing.LS_nTempAttack;
            listCheck.Clear();

            if (Parent == null)
                return;

            Parent.SetBoxingIndex(0);
            Parent.SetBoxingThrow(false);
            Parent.SetBoxingThrowNeedClear(false);
        }
        int GetTempID()
        {
            return ++nTempAttack;
        }
        public int MakeBoxingData(eSkillKind SKind, bool bIsAddBoxingMaxTimes)
        {
            return GetTempID();
        }

        bool IsReach()
        {
            return nAddBoxingNum >= nMaxBoxingNum;
        }
        public void OnMakeBoxingData(eSkillKind SKind, bool bIsAddBoxingMaxTimes)
        {
            if (SKind == eSkillKind.SkillKind_GrapArm)
            {
                Parent.SetBoxingIndex(0);
                return;
            }
            Parent.SetBoxingIndex(MakeBoxingData(SKind, bIsAddBoxingMaxTimes));
            if (SKind == eSkillKind.SKillKind_Jump || SKind == eSkillKind.SKillKind_Launch)
                return;

            if (IsReach() && Parent != null)
            {
                Parent.SetBoxingThrow(true);
                Broadcast(DgMsgID.LS_TO_V_SHOW_BOXING_COMBO, Parent, 0);
            }
        }
        public void AddBoxingData(int nIndex)
        {
            if (nIndex == 0)
                return;

            if (nIndex == (int)LSBoxKing.LS_ItemAttack)
            {
                nMaxBoxingNum++;
                m_bHasUseItemAdd = true;
                return;
            }

            if (listCheck.Contains(nIndex))
                return;

            listCheck.Add(nIndex);
            nAddBoxingNum++;
        }
        public void IncresCombo()
        {
            m_fComboOverTime = DataLayer.Instance.gameConfigData.m_nComboOverTime.value;
            m_bInCombo = true;
            ++m_nComboCount;
        }

        #region LSComponent
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            listCheck = new List<int>();
            Reset();

            RegisterMsg((int)LS_FunctionMsg.LS_CONSTANT_INSTABILITY, Reset);
            RegisterMsg<eSkillKind, bool>((int)LS_FunctionMsg.LS_MAKE_BOXING_DATA, OnMakeBoxingData);
            RegisterMsg<int>((int)LS_FunctionMsg.LS_ADD_BOXING_DATA, AddBoxingData);
            RegisterMsg((int)LS_FunctionMsg.LS_INCRESE_BOXING_COMBO, IncresCombo);

        }
        public override void InitOnGetFromPool(object param)
        {

        }
        public override void ResetOnRecycleByPool()
        {

        }
        public override void Destroy()
        {
            base.Destroy();
        }
        public override void Update()
        {
            base.Update();
            if (m_bInCombo)
            {
                m_fComboOverTime--;
                if (nAddBoxingNum > 0 && !Parent.GetIsBoxingThrow())
                    Broadcast(DgMsgID.LS_TO_V_SHOW_BOXING_COMBO, Parent, nAddBoxingNum);
                Broadcast(DgMsgID.LS_TO_V_SHOW_BOXING_COMBO_CLOCK, Parent, (float)m_fComboOverTime / (float)DataLayer.Instance.gameConfigData.m_nComboOverTime.value);

                if (m_fComboOverTime < 0)
                {
                    m_bInCombo = false;
                    m_nComboCount = 0;
                    Reset();
                    Parent.ProcessMsg((int)MasterMsgDefine.C_ENTITY_BOXING_COMBO_OVERTIME, MsgDispatchDir.MsgDispatchDir_TopToBottom);
                }
            }
        }

        #endregion

        #region Snapshot
        public override void Overwrite(LSComponent other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is LSBoxing)
            {
                LSBoxing otherT = other as LSBoxing;
                this.nMaxBoxingNum = otherT.nMaxBoxingNum;
                this.nAddBoxingNum = otherT.nAddBoxingNum;
                this.nItemUse = otherT.nItemUse;
                this.nTempAttack = otherT.nTempAttack;
                if (otherT.listCheck == null)
                {
                    this.listCheck = null;
                }
                else
                {
                    if (this.listCheck == null)
                        this.listCheck = new System.Collections.Generic.List<System.Int32>();
                    this.listCheck.Overwrite(otherT.listCheck);
                }
                this.m_bHasUseItemAdd = otherT.m_bHasUseItemAdd;
                this.m_bDeltaTimeClear = otherT.m_bDeltaTimeClear;
                this.m_nComboCount = otherT.m_nComboCount;
                this.m_bInCombo = otherT.m_bInCombo;
                this.m_fComboOverTime = otherT.m_fComboOverTime;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
