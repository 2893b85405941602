using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The assault's strike: it casts the skill handed over (the prime skill PrepareAssault
    /// prepared). When the skill is over a combo may follow it: with _useComboProb percent, and if
    /// the behaviour configures a combo after this prime skill (LSAISystem.CheckComboAction), the
    /// combo strike (Engage's opening action strike, the assault's brother) plays it. Otherwise the
    /// fighter takes a target and engages again, or walks on when none is left.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_OppoAssault : LSAIIntention_BaseStrike
    {
        public LSAIIntention_OppoAssault()
        {
        }

        public LSAIIntention_OppoAssault(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            AISystem._isStriking = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!m_bIsSkillEnd)
                return;
            m_bIsSkillEnd = false;
            int comboProb = Parent.EntityWorld.GameRandom.Range(0, 100);
            randomParamDic["_useComboProb"] = comboProb;
            if (comboProb < AISystem._useComboProb && AISystem.CheckComboAction())
                GetParentState().GotoBrotherState((int)LSAI_State.LSAI_OPENING_ACTION_STRIKE);
            else if (AISystem.RegisterTarget())
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_ENGAGE);
            else
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_GOTO_NEXT);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
