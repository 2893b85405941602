/*
 * Routes each battle action to a handler object chosen by its action type. A lazily created single
 * instance builds a table with one BattleActionEvent per LSBattleActionDefine value. DoAction and
 * DoActionEnd look up the handler for param.actionParam.actionType and pass it the game, the
 * runtime action and the entity. Both calls set the runtime action's actionHasBegin flag before
 * the lookup, and a type with no registered handler is otherwise ignored.
 */
using System.Collections.Generic;
using BattleLogic;

# pragma warning disable CS1591 // 缺失对公共可见类型或成员的 XML 注释
namespace GameData
{
	public class LSBattleActionEventManager 
	{
		/// <summary>
		/// Created on the first read of Instance; later reads return the same object.
		/// </summary>
		private static LSBattleActionEventManager instance;
		public static LSBattleActionEventManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LSBattleActionEventManager();
				}

				return instance;
			}
		}

		/// <summary>
		/// Holds one handler object per action type, so every call for a given type reuses that
		/// object and per-call data must travel in the RunTimeBattleAction argument.
		/// </summary>
		private Dictionary<LSBattleActionDefine, BattleActionEvent> BattleActionEventDic;
		public LSBattleActionEventManager()
		{
			BattleActionEventDic = new Dictionary<LSBattleActionDefine, BattleActionEvent>()
			{
				{LSBattleActionDefine.ChangeBaseAttribute, new BattleAction_ChangeBaseAttribute()},
				{LSBattleActionDefine.Stun, new BattleAction_Stun()},//击晕
				{LSBattleActionDefine.Halt, new BattleAction_Halt()},//暂停决策
				{LSBattleActionDefine.Sleep, new BattleAction_Sleep()},//睡眠
				{LSBattleActionDefine.Steady, new BattleAction_Steady()},
				{LSBattleActionDefine.God, new BattleAction_God()},
				{LSBattleActionDefine.ChangeSkillCd, new BattleAction_ChangeSkillCd()},
				{LSBattleActionDefine.RemoveBuff, new BattleAction_RemoveBuff()},
				{LSBattleActionDefine.RemoveTriggerBuff, new BattleAction_RemoveTriggerBuff()},
				{LSBattleActionDefine.SkillDamageAbility, new BattleAction_SkillDamageAbility()},
				{LSBattleActionDefine.UseSkill, new BattleAction_UseSkill()},
				{LSBattleActionDefine.AddBuffToSelf, new BattleAction_AddBuffToSelf()},
				{LSBattleActionDefine.AddAura, new BattleAction_AddAura()},
				{LSBattleActionDefine.MakeScale, new BattleAction_MakeScale()},
				{LSBattleActionDefine.SetBTBehavior, new BattleAction_SetBTBehavior()},
				{LSBattleActionDefine.ChangeAttribute, new BattleAction_ChangeAttribute()},
				{LSBattleActionDefine.SetBTParamId, new BattleAction_SetBTParamId()},
				{LSBattleActionDefine.AddBuffToDamageSource, new BattleAction_AddBuffToDamageSource()},
				{LSBattleActionDefine.ClearBuffType, new BattleAction_ClearBuffType()},
				{LSBattleActionDefine.ForbidEscape, new BattleAction_ForbidEscape()},
				{LSBattleActionDefine.Grounded, new BattleAction_Grounded()},
			};
		}
		
		public void DoAction(LSGame game, RunTimeBattleAction param, LSEntity entity)
		{
			// Set before the lookup, so it becomes true even when no handler exists for the type.
			param.actionHasBegin = true;
			if (BattleActionEventDic.ContainsKey(param.actionParam.actionType))
				BattleActionEventDic[param.actionParam.actionType].DoAction(game, param, entity);
		}

		public void DoActionEnd(LSGame game, RunTimeBattleAction param, LSEntity entity)
		{
			// Cleared first, mirroring DoAction, whether or not a handler is registered.
			param.actionHasBegin = false;
			if (BattleActionEventDic.ContainsKey(param.actionParam.actionType))
			{
				BattleActionEventDic[param.actionParam.actionType].DoActionEnd(game, param, entity);
			}
		}
	}
}
