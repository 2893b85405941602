using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// AI of heroes and hero-template summons. It runs the default intention state and takes its
    /// tuning from the PvE AI kind of the entity's attributes (AIParamData: times in ms,
    /// distances in cm). Whether it acts is switched from outside (robots, auto fight).
    /// </summary>
    [Snapshot]
    public class LSAIPlayer : LSAISystem
    {
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            ChangeAIParam();
            CreateIntentionState();
        }

        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);
            ChangeAIParam();
            CreateIntentionState();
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
        }

        private static int MsToFrame(int ms)
        {
            return ms * libLockstep.Config.FRAME_RATE / 1000;
        }
    }
}
