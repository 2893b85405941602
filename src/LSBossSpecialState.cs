/*
 * Runs a boss's rage cycle as a parent state with sub-states. LSBossSpecialState loads rage data
 * for the boss's template and adds four sub-states. It fills a rage value from hits (GotHit
 * messages) and from a per-tick timer, and switches to the berserk sub-state once the value
 * reaches the current level's UpperLimit. The sub-state classes below cast GetParentState() to
 * LSBossSpecialState and read or write its public fields: rage count, level, value, armor level
 * and armor-break flag. That shared parent is how rage ending, level-ups and armor recovery feed
 * back into accumulation. Each Overwrite copies a same-typed instance's fields into this one.
 */
using DeepCopy;
using GameData;
using System;

namespace BattleLogic
{
    [Snapshot]
    public class LSBossSpecialState : LSEntityMainState
    {
        /// <summary>
        /// The setter clamps to the last level index, so with 3 levels, setting 5 stores 2. It
        /// needs _berserkData to be loaded first. CalculateBerserk and OnUpdate index with the
        /// backing field directly.
        /// </summary>
        public int BerserkLevel { get { return _berserkLevel; } set { _berserkLevel = Math.Min(value, _berserkData.Level.Count - 1); } }

        /// <summary>
        /// Replaced by InitData's result in OnStateInit. While false, every accumulation path
        /// returns early.
        /// </summary>
        public bool HasBerserk = true;
        private int _berserkLevel = 0;
        public bool _isBerserk { get { return isBerserk; } set { isBerserk = value; } }
        private bool isBerserk = false;
        /// <summary>
        /// Number of rages entered at the current level. It is raised when a rage begins and
        /// cleared when the level goes up.
        /// </summary>
        public int _berserkCount { get { return berserkCount; } set { berserkCount = value; } }
        private int berserkCount = 0;
        /// <summary>
        /// Last valid index of the level list, set in InitData to Level.Count - 1.
        /// </summary>
        public int _berserkLevelMax { get { return berserkLevelMax; } set { berserkLevelMax = value; } }
        private int berserkLevelMax = 0;
        public GameData.BerserkData _berserkData;
        /// <summary>
        /// Accumulated rage. It is zeroed when a rage starts and again when a rage ends.
        /// </summary>
        public int _berserkValue { get { return berserkValue; } set { berserkValue = value; } }
        private int berserkValue = 0;
        /// <summary>
        /// The setter clamps like BerserkLevel and also reloads _armorValue from the new level's
        /// Armor, so it needs _armorData to be set.
        /// </summary>
        public int ArmorLevel { get { return _armorLevel; } set { _armorLevel = Math.Min(value, _armorData.Level.Count - 1); _armorValue = _armorData.Level[_armorLevel].Armor; } }
        private int _armorLevel = 0;
        public GameData.ArmorData _armorData = null;
        /// <summary>
        /// While true, hits and the timer add no rage. The recover sub-state's OnStateEnd clears
        /// it.
        /// </summary>
        public bool _isArmorBreak = false;
        public int ArmorValue { get { return _armorValue; } }
        private int _armorValue = 0;

        /// <summary>
        /// Exists only when level 0's AccumulateByLastTime is non-zero at init. When null, no
        /// time-based rage is added.
        /// </summary>
        private GameData.LSCounter AccuTime;
        public bool EnableStateUpdate { get { return enableStateUpdate; } set { enableStateUpdate = value; } }
        private bool enableStateUpdate = false;

        public LSBossSpecialState()
        {

        }

        public LSBossSpecialState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSBossSpecialState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        protected override void OnStateInit()
        {
            // If no AI or berserk data is found, rage is off, no sub-states are added and no hit
            // handler is registered, so the boss never rages.
            HasBerserk = InitData();
            if (!HasBerserk) return;

            // Sub-states are added before base.OnStateInit and before the initial SetSubState, so
            // the normal state exists when it is selected.
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BossSpNormal, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BossSpBerserk, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BossSpExAction, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BossSpWaitArmorRecover, this));

            base.OnStateInit();
            SetSubState((int)LSEntityStateType.BossSpNormal, null);

            RegisterMsg<int>(RegisterMessageType.GotHit, OnGotHit);
        }

        /// <summary>
        /// Handles every GotHit message: armor first, then rage from this hit's damage.
        /// </summary>
        public void OnGotHit(int damage)
        {
            CalculateArmor();
            CalculateBerserk(damage);
            SetDoEventReturnFlag(false);
        }

        public void CalculateArmor()
        {
        }

        public void CalculateBerserk(int damage)
        {
            // Skips accumulation with no rage data, while armor is broken, or while already
            // raging, so rage never stacks on top of itself.
            if (!(HasBerserk && !_isArmorBreak) || _isBerserk) return;
            // Uses integer division: with Armor 100 the threshold is 25, so SpecialArmor 24
            // qualifies and 25 does not.
            if (Parent.Attribute.GetAttr(AttrID.SpecialArmor) < Parent.Attribute.GetAttr(AttrID.Armor) / 4)
            {
                if (_berserkLevel < _berserkLevelMax)
                {
                    // Jumps straight to the top level instead of climbing through UpdateCount, so
                    // the top level's values are used from here on.
                    _berserkLevel = _berserkLevelMax;
                }
                _berserkValue += _berserkData.Level[_berserkLevel].SpecialAccumulate;
            }

            // The combo bonus needs a CountProtectComp; without one it is skipped.
            if (Parent.CountProtectComp != null && Parent.CountProtectComp.BeHitCount >= _berserkData.Level[_berserkLevel].AccumulateAfterComboCount)
            {
                _berserkValue += _berserkData.Level[_berserkLevel].ComboAccumulate;
            }

            // The three bonuses add up. If a hit meets all of them with SpecialAccumulate 10,
            // ComboAccumulate 5 and HitAccumulate 20, rage rises by 35.
            if (damage >= _berserkData.Level[_berserkLevel].AccumulateByHitExceed)
            {
                _berserkValue += _berserkData.Level[_berserkLevel].HitAccumulate;
            }

            //检验怒气数值不超出
            CheckBerserkValue();
        }

        /// <summary>
        /// Called after each hit and each tick. With UpperLimit 100, a value of 90 plus 15 reaches
        /// 105, which starts a rage and resets the value to 0, so the extra 5 is dropped.
        /// </summary>
        public void CheckBerserkValue()
        {
            if (_berserkValue >= _berserkData.Level[_berserkLevel].UpperLimit)
            {
                GotoSubState((int)LSEntityStateType.BossSpBerserk);
                _isBerserk = true;
                _berserkValue = 0;
            }
        }

        /// <summary>
        /// Returns false when there is no AI parameter table or no rage entry for this template,
        /// leaving _berserkData null.
        /// </summary>
        private Boolean InitData()
        {
            int templateID = Parent.TemplateID;
            AIParamData aiData = GameData.DataLayer.Instance.aiParamData;
            if (aiData == null)
                return false;
            _berserkData = aiData.GetBerserkParam(templateID);
            if (_berserkData == null) return false;
            _berserkLevelMax = _berserkData.Level.Count - 1;

            // The timer period comes from level 0 here, since _berserkLevel is still 0 at init.
            // Later resets in OnUpdate use the current level's period.
            if (_berserkData.Level[_berserkLevel].AccumulateByLastTime.Value != 0)
            {
                AccuTime = new GameData.LSCounter(_berserkData.Level[_berserkLevel].AccumulateByLastTime.Value);
            }
            return true;
        }

        /// <summary>
        /// The four getters index through BerserkLevel, so they read the clamped current level.
        /// </summary>
        public int GetBerserkKeepTime()
        {
            return _berserkData.Level[BerserkLevel].KeepTime.Value;
        }

        public int GetMoveSpeedRadio()
        {
            return _berserkData.Level[BerserkLevel].MoveSpeedRatio;
        }

        public int GetActionSpeedRadio()
        {
            return _berserkData.Level[BerserkLevel].ActionSpeedRatio;
        }

        public int GetBerserkAbilityID()
        {
            return _berserkData.Level[BerserkLevel].AbilityID;
        }

        /// <summary>
        /// Adds no rage while a scenario is running, and none under the same conditions that block
        /// hit accumulation.
        /// </summary>
        protected override void OnUpdate()
        {
      
            if (game.scenarioManager.CurScenario.bInScenario)
                return;

            if (!(HasBerserk && !_isArmorBreak) || _isBerserk) return;

            if (AccuTime != null)
            {
                if (AccuTime.Update())
                {
                    // When the counter expires it restarts with the current level's period and
                    // adds that level's TimeAccumulate. For example, period 60 and TimeAccumulate
                    // 5 add 5 rage every 60 ticks.
                    AccuTime.Reset(_berserkData.Level[_berserkLevel].AccumulateByLastTime.Value);
                    _berserkValue += _berserkData.Level[_berserkLevel].TimeAccumulate;
                }
            }
            // Runs every allowed tick, even without a timer, so a value already at the limit
            // starts a rage on the next tick.
            CheckBerserkValue();
        }

        /// <summary>
        /// Returns at once when HasOverwrite reports true. For data objects it reuses or creates
        /// its own instance and fills it from the other's instead of sharing the reference, and a
        /// null in the source becomes null here.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSBossSpecialState)
            {
                LSBossSpecialState s =other as LSBossSpecialState;
                HasBerserk = s.HasBerserk;
                // Backing fields are copied directly, which bypasses the setters' clamping and the
                // armor-value reload; _armorValue is copied on its own below.
                _berserkLevel = s._berserkLevel;
                if (s._berserkData == null)
                {
                    _berserkData = null;
                }
                else
                {
                    if (_berserkData == null) _berserkData = new BerserkData();
                    _berserkData.Overwrite(s._berserkData);
                }
                isBerserk = s.isBerserk;
                berserkCount = s.berserkCount;
                berserkLevelMax = s.berserkLevelMax;
                berserkValue = s.berserkValue;
                _armorLevel = s._armorLevel;
                if (s._armorData == null)
                {
                    _armorData = null;
                }
                else
                {
                    if (_armorData == null) _armorData = new ArmorData();
                    _armorData.Overwrite(s._armorData);
                }
                _isArmorBreak = s._isArmorBreak;
                _armorValue = s._armorValue;
                if (s.AccuTime == null)
                {
                    AccuTime = null;
                }
                else
                {
                    if (AccuTime == null) AccuTime = new LSCounter();
                    AccuTime.Overwrite(s.AccuTime);
                }
                enableStateUpdate = s.enableStateUpdate;
            }
            // Base and custom overwrite run even when other is a different state type.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Waits out the current armor level's WeakTime, then moves to the armor-recovery brother
    /// state.
    /// </summary>
    [Snapshot]
    public class LSBossSpecialState_Armorbreak : LSEntityMainState
    {
        /// <summary>
        /// Null until OnStateBegin. OnUpdate does nothing while it is null.
        /// </summary>
        LSCounter waitRecover;

        public LSBossSpecialState_Armorbreak()
        {

        }

        public LSBossSpecialState_Armorbreak(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSBossSpecialState_Armorbreak(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        protected override void OnStateInit()
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            LSBossSpecialState parentState = (LSBossSpecialState)GetParentState();
            // Needs the parent to be an LSBossSpecialState with _armorData set; otherwise the cast
            // or the indexing fails.
            waitRecover = new GameData.LSCounter(parentState._armorData.Level[parentState.ArmorLevel].WeakTime.Value);
        }

        protected override void OnUpdate()
        {
            if (waitRecover != null)
            {
                if (waitRecover.Update()) GotoBrotherState((int)LSEntityStateType.BossSpWaitArmorRecover);
            }
        }

        protected override void OnStateEnd()
        {
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSBossSpecialState_Armorbreak)
            {
                LSBossSpecialState_Armorbreak s =other as LSBossSpecialState_Armorbreak;
                if (s.waitRecover == null)
                {
                    waitRecover = null;
                }
                else
                {
                    if (waitRecover == null) waitRecover = new LSCounter();
                    waitRecover.Overwrite(s.waitRecover);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Rage phase: it lasts the current level's KeepTime, then returns to the normal brother state,
    /// raising the rage level on the way out when enough rages have happened.
    /// </summary>
    [Snapshot]
    public class LSBossSpecialState_Berserk : LSEntityMainState
    {
        private GameData.LSCounter waitToNormal;

        public LSBossSpecialState_Berserk()
        {

        }

        public LSBossSpecialState_Berserk(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSBossSpecialState_Berserk(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        protected override void OnStateInit()
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            LSBossSpecialState parentState = (LSBossSpecialState)GetParentState();
            // Counted on entry, so OnStateEnd sees this rage included.
            parentState._berserkCount++;
            waitToNormal = new GameData.LSCounter(parentState.GetBerserkKeepTime());
            // The behaviour rages (its "berserk" skills, speeds) until OnStateEnd stops it.
            Parent.Behavior.StartBerserk();
            // Steadiness is turned on here and turned off again in OnStateEnd.
            if (Parent.SteadyComp != null) Parent.SteadyComp.OnToBeSteady(true, new LColor());
        }

        protected override void OnUpdate()
        {
            if (waitToNormal != null)
            {
                if (waitToNormal.Update()) GotoBrotherState((int)LSEntityStateType.BossSpNormal);
            }
        }

        /// <summary>
        /// Level-up example: with UpdateCount 2, the first rage ends with count 1 and nothing
        /// changes. The second ends with count 2, so the level rises by one and the count resets to
        /// 0. At the top level the count keeps growing unchecked.
        /// </summary>
        protected override void OnStateEnd()
        {
            LSBossSpecialState parentState = (LSBossSpecialState)GetParentState();
            Parent.Behavior.StopBerserk();

            if (parentState.BerserkLevel < parentState._berserkLevelMax)
            {
                if (parentState._berserkCount >= parentState._berserkData.Level[parentState.BerserkLevel].UpdateCount)
                {
                    ++parentState.BerserkLevel;
                    parentState._berserkCount = 0;
                }
            }

            // Clearing the value and the flag lets hits and the timer accumulate rage again.
            parentState._berserkValue = 0;
            parentState._isBerserk = false;
            if (Parent.SteadyComp != null) Parent.SteadyComp.OnToBeSteady(false, new LColor());
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSBossSpecialState_Berserk)
            {
                LSBossSpecialState_Berserk s =other as LSBossSpecialState_Berserk;
                if (s.waitToNormal == null)
                {
                    waitToNormal = null;
                }
                else
                {
                    if (waitToNormal == null) waitToNormal = new LSCounter();
                    waitToNormal.Overwrite(s.waitToNormal);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Carries no fields of its own, so its Overwrite only forwards to the base.
    /// </summary>
    [Snapshot]
    public class LSBossSpecialState_Normal : LSEntityMainState
    {
        public LSBossSpecialState_Normal()
        {

        }

        public LSBossSpecialState_Normal(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSBossSpecialState_Normal(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSBossSpecialState_Normal)
            {
                LSBossSpecialState_Normal s =other as LSBossSpecialState_Normal;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    [Snapshot]
    public class LSBossSpecialState_WaitRecover : LSEntityMainState
    {
        public LSBossSpecialState_WaitRecover()
        {

        }

        public LSBossSpecialState_WaitRecover(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSBossSpecialState_WaitRecover(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        protected override void OnStateInit()
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
        }

        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// Leaving this state ends the armor break and raises ArmorLevel through its setter, which
        /// clamps at the last level and reloads ArmorValue. At the last level the level stays the
        /// same.
        /// </summary>
        protected override void OnStateEnd()
        {
            LSBossSpecialState parentState = (LSBossSpecialState)GetParentState();
            parentState._isArmorBreak = false;
            ++parentState.ArmorLevel;
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSBossSpecialState_WaitRecover)
            {
                LSBossSpecialState_WaitRecover s =other as LSBossSpecialState_WaitRecover;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
