/*
 * Acts as the combat container. On init it builds eleven combat sub-states; on begin it makes sure
 * a living target is held, then picks the first combat sub-state. Players and other kinds take
 * separate paths whose kind tests exclude each other, so only one path acts. Both paths favour the
 * opportunity strike while the skill hit count is under m_nMaxSkillHitCount, and re-roll that
 * maximum once it is reached. A god or protected target sets the maximum and can send the fighter
 * into the escape attack. OnUpdate adds nothing, so the sub-states drive all later transitions.
 */
using GameData;
using System;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_Engage : LSAIState
    {
        public LSAIIntention_Engage()
        {

        }
        public LSAIIntention_Engage(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_ATTACK, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_CHARGE_ATTACK, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_ESCAPE_ATTACK, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_APPROACH, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_OPPORTUNITY_STRIKE, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_DETOUR, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_FOLLOW, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_CHARGECANCEL_STRIKE, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_OPENING_ACTION_STRIKE, this));
            // The combo strike goes on to the assault, its brother.
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_ASSAULT, this));
            // The approach's taunt.
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_PROVOKE, this));
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // If there is no living target and RegisterTarget fails, Engage hands over to GotoNext
            // and skips both engage checks.
            if (AISystem.GetTarget() == null || !AISystem.GetTarget().Attribute.IsAlive)
            {
                if (!AISystem.RegisterTarget())
                {
                    GotoBrotherState((int)LSAI_State.LSAI_GOTO_NEXT);
                    return;
                }
            }
            CheckPlayerEngage();
            CheckMonsterEngage();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
        private void CheckPlayerEngage()
        {
            if (Parent.Kind == EM_ENTITY_KIND.EK_PLAYER)
            {
                bool EscapeRightNow = false;
                // A god or protected target sets the hit-count maximum and rolls once. The roll is
                // stored in randomParamDic even when it goes unused.
                if (AISystem.IsTargetGodOrProtected())
                {
                    AISystem.SetMaxSkillHitCounts();
                    int pk_targetground_runaway_prob = Parent.EntityWorld.GameRandom.Range(0, 100);
                    if (!randomParamDic.ContainsKey("_pk_targetground_runaway_prob"))
                    {
                        randomParamDic.Add("_pk_targetground_runaway_prob", pk_targetground_runaway_prob);
                    }
                    else
                    {
                        randomParamDic["_pk_targetground_runaway_prob"] = pk_targetground_runaway_prob;
                    }
                    // When targetIsGodRunaway is set, escaping needs a roll at or below
                    // _pk_targetground_runaway_prob, inclusive. Otherwise a boss target always
                    // escapes, and any other target escapes on a roll of 33 or less.
                    if (AISystem.targetIsGodRunaway)
                    {
                        if (pk_targetground_runaway_prob <= AISystem._pk_targetground_runaway_prob)
                        {
                            EscapeRightNow = true;
                            GotoSubState((int)LSAI_State.LSAI_ESCAPE_ATTACK);
                        }
                    }
                    else if (AISystem.GetTarget().Attribute.IsBoss || pk_targetground_runaway_prob <= 33)
                    {
                        EscapeRightNow = true;
                        GotoSubState((int)LSAI_State.LSAI_ESCAPE_ATTACK);
                    }
                }

                // When there is no escape, including a protected target that lost the roll, the
                // choice falls through to the hit count. Under the maximum, the fighter takes the
                // opportunity strike. At or over it, the maximum is re-rolled and the charge
                // attack is entered with true as its parameter.
                if (!EscapeRightNow)
                {
                    if (AISystem.GetSkillHitCounts() < AISystem.m_nMaxSkillHitCount)
                    {
                        GotoSubState((int)LSAI_State.LSAI_OPPORTUNITY_STRIKE);
                    }
                    else
                    {
                        AISystem.RandomSkillMaxHitCounts();
                        GotoSubState((int)LSAI_State.LSAI_CHARGE_ATTACK, true);
                    }
                }
            }
        }

        private void CheckMonsterEngage()
        {
            if (Parent.Kind != EM_ENTITY_KIND.EK_PLAYER)
            {
                // For non-players, a protected target never falls through to the hit-count choice.
                // A boss escapes and any other fighter takes the state from GetEngageRandomEvent.
                if (AISystem.IsTargetGodOrProtected())
                {
                    AISystem.SetMaxSkillHitCounts();
                    if (Parent.Attribute.IsBoss)
                    {
                        GotoSubState((int)LSAI_State.LSAI_ESCAPE_ATTACK);
                    }
                    else
                    {
                        GotoSubState(AISystem.GetEngageRandomEvent());
                    }
                }
                else if (AISystem.GetSkillHitCounts() < AISystem.m_nMaxSkillHitCount)
                {
                    GotoSubState((int)LSAI_State.LSAI_OPPORTUNITY_STRIKE);
                }
                else
                {
                    AISystem.RandomSkillMaxHitCounts();
                    GotoSubState(AISystem.GetEngageRandomEvent());
                }
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_Engage)
            {
                LSAIIntention_Engage src_state = other as LSAIIntention_Engage;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
