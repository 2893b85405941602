/*
 * Evaluates battle conditions by passing each one to a handler object chosen by the condition's
 * event type. A lazily created single instance builds the type-to-handler table once, and Check
 * returns that handler's answer for the given game, entity and runtime condition.
 */
using System.Collections.Generic;
using BattleLogic;

# pragma warning disable CS1591 // 缺失对公共可见类型或成员的 XML 注释
namespace GameData
{
	public class LSBattleConditionManager 
	{
		private static LSBattleConditionManager instance;
		public static LSBattleConditionManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LSBattleConditionManager();
				}

				return instance;
			}
		}

		/// <summary>
		/// Two keys, OnBuffEnd and CurrentHpChange, map to separate BattleCondition_HpLess objects.
		/// </summary>
		private Dictionary<LSBattleConditionDefine, BattleConditionEvent> BattleConditionEventDic;
		public LSBattleConditionManager()
		{
			BattleConditionEventDic = new Dictionary<LSBattleConditionDefine, BattleConditionEvent>()
			{
				{LSBattleConditionDefine.LSBattleCondition_IntervalTime, new BattleCondition_IntervalTime()},
				{LSBattleConditionDefine.OnTriggerBuffEnter, new BattleCondition_OnTriggerBuffEnter()},
				{LSBattleConditionDefine.OnTriggerBuffExit, new BattleCondition_OnTriggerBuffExit()},
				{LSBattleConditionDefine.OnBuffEnd, new BattleCondition_HpLess()},
				{LSBattleConditionDefine.OnBehit_SourceExistBuffType, new BattleCondition_OnBehit_SourceExistBuffType()},
				{LSBattleConditionDefine.Always, new BattleCondition_Always()},
				{LSBattleConditionDefine.AbilityStateChange, new BattleCondition_AbilityStateChange()},
				{LSBattleConditionDefine.CurrentHpChange, new BattleCondition_HpLess()},
			};
		}
		
		public bool Check(LSGame game, LSEntity entity, RunTimeBattleCondition conditionRunTime)
		{
			// Uses the dictionary indexer, so a conditionEventType with no entry throws
			// KeyNotFoundException instead of returning false.
			return BattleConditionEventDic[conditionRunTime.conditionParam.conditionEventType].Check(game, entity, conditionRunTime);
		}
	}
}
