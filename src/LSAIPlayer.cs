using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// AI of heroes and hero-template summons. It runs the default intention state and takes its
    /// tuning from the PvE AI kind of the entity's attributes (AIParamData: times in ms,
    /// distances in cm). Whether a hero's acts is switched from outside (robots, auto fight); a
    /// monster with a PvE AI kind and no behaviour tree switches it on at birth. The factory hands
    /// it (robot, section[, born parameters]).
    /// </summary>
    [Snapshot]
    public class LSAIPlayer : LSAISystem
    {
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            SetBornParam(obj);
            ChangeAIParam();
            CreateIntentionState();
            RegisterMsg(LSGameMessages.IGM_Borning, OnBorning);
        }

        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);
            SetBornParam(param);
            ChangeAIParam();
            CreateIntentionState();
        }

        private void SetBornParam(object obj)
        {
            object[] args = obj as object[];
            listBornParam = args != null && args.Length > 2 ? args[2] as System.Collections.Generic.List<BornParam> : null;
        }

        /// <summary>
        /// A monster whose data names an intention AI and no behaviour tree fights through the
        /// intention from its birth; the message goes on to the other components.
        /// </summary>
        private void OnBorning()
        {
            LSBehaviorTree tree = Parent.AIBehaviorTree;
            if (Parent.IsMonster && !string.IsNullOrEmpty(strAIKind) && (tree == null || string.IsNullOrEmpty(tree.treeName)))
                SetEnableAI(true);
            SetDoEventReturnFlag(false);
        }

        private void CreateIntentionState()
        {
            if (intentionState != null)
                PullOutMsgPipe(intentionState);
            intentionState = CreatIntention();
            intentionMainStateCache = intentionState;
            PlugInMsgPipe(intentionState);
            intentionState.Init();
        }

        /// <summary>Reloads the tuning after the entity's PvE AI kind changed.</summary>
        public void ChangeAIParam()
        {
            if (Parent.Attribute == null)
                return;
            strAIKind = Parent.Attribute.PVEAIKind;
            AIParamData aiParamData = DataLayer.Instance.aiParamData;
            if (aiParamData == null)
                return;
            AIParamData.PVEAIParam data = aiParamData.GetAIParam(strAIKind);
            if (data == null)
                return;

            _restStandTime = MsToFrame(data.m_nRestStandTime);
            _restStandTimeRange = MsToFrame(data.m_nRestStandTimeRange);
            _wanderDistanceRange = data.m_nWanderDistanceRange * 10;
            _engageStandTime = MsToFrame(data.m_nStandTime);
            _engageStandTimeRange = MsToFrame(data.m_nStandTimeRange);
            _engageApproachTimeOut = MsToFrame(data.m_nApproachTimeOut);
            _primeTimeOut = MsToFrame(data.m_nPrimeTimeOut);
            _targetLastAttackerTime = MsToFrame(data.m_nTargetLastAttackerTime);
            _approachDistMin = data.m_nApproachDist * 10;
            _approachDistMax = data.m_nApproachDistMax * 10;
            _approachOffsetMin = data.m_nApproachOffset * 10;
            _approachOffsetMax = data.m_nApproachOffsetMax * 10;
            _oppoAttackProb = data.m_nOppoAttackProb;
            _standSelectTargetProp = data.m_nStandSelectTargetProb;
            _oppoAttackCheckStartDelay = MsToFrame(data.m_nOppoAttackCheckStartDelay);
            _oppoAttackCheckCycle = MsToFrame(data.m_nOppoAttackCheckCycle);
            _needRunDistance = data.m_nNeedRunDistance * 10;
            _primeAttackCheckCycle = MsToFrame(data.m_nPrimeAttackCheckCycle);
            _beHitCounterProb = data.m_nBeHitCounterProb;
            _attackNumMin = data.m_nAttackNumMin;
            _attackNumMax = data.m_nAttackNumMax;
            _standProp = data.m_nStandProp;
            _provokeProp = data.m_nProvokeProp;
            _provokeDis = data.m_nProvokeDis * 10;
            _approachMinTime = MsToFrame(data.m_nApproachMinTime);
            _approachMaxTime = MsToFrame(data.m_nApproachMaxTime);
            _useComboProb = data.m_nUseComboProb;
            _pk_targetground_runaway_prob = data.m_nPkTargetGroundRunawayProb;
            _useFleeSkillWhileBeHitDuration = MsToFrame(data.m_nUseFleeSkillWhileBeHitDuration);
            // "min;max" percentages of a skill's range for the best attack distance.
            string[] ratios = data.m_strBestAttackDistance.Split(';');
            if (ratios.Length == 2)
            {
                _minBestAttackDisRatio = int.Parse(ratios[0]);
                _maxBestAttackDisRatio = int.Parse(ratios[1]);
            }
        }

        private static int MsToFrame(int ms)
        {
            return ms * libLockstep.Config.FRAME_RATE / 1000;
        }
    }
}
