/*
 * A script AI that never moves: begin, update and end are empty, and all its behavior comes from
 * NewAction, which runs when a SkillEnd message arrives.
 */
using GameData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
	/// <summary>
	/// 静止不动的怪
	/// </summary>
	[Snapshot]
	public class LSNotWalkAI : LSAIScript
	{
		#region 类型注册========================
		//动态构造函数注册模块
		public static void RegisteCtor()
		{
			//对所有构造函数进行注册
			LSGame nullGame = null;
			// The created instances are not kept.
			var newNotWalkAI = new LSNotWalkAI(nullGame);
			var newNotWalkAI1 = new LSNotWalkAI(nullGame, 0, null);
			var newNotWalkAI2 = new LSNotWalkAI(nullGame, 0, null, null);
		}
		#endregion
		#region 构造函数========================
		public LSNotWalkAI()
			: base()
		{
		}

		public LSNotWalkAI(LSGame game)
			: base(game)
		{
		}

		public LSNotWalkAI(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}
		public LSNotWalkAI(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem)
			: base(game, stateid, parent, baseAISystem)
		{
		}
		#endregion
		#region State载入/卸载========================
		protected override void OnStateInit()
		{
			base.OnStateInit();
		}

		/// <summary>
		/// base.OnStateBegin is not called, and the same holds for the other empty overrides below.
		/// </summary>
		protected override void OnStateBegin(object[] parameter)
		{
		}

		protected override void OnUpdate()
		{
		}

		protected override void OnStateEnd()
		{

		}
		#endregion
		#region Script 虚函数==========
		protected override void NewAction()
		{
			// The prime skill is cast only when GetPrimeSkillAttack returns more than zero; the
			// ScriptMsgCode.NewAction event with 2 * Config.FRAME_RATE is queued either way.
			var attack = m_AISystem.GetPrimeSkillAttack();
			if (attack > 0)
			{
				m_AISystem.LocomotionState.AddSkillEvent((int)LocomotionMsgCode.NewSkill, m_AISystem.m_PrimeSkillID);
			}

			m_AISystem.LocomotionState.AddEvent((int)ScriptMsgCode.NewAction, 2 * Config.FRAME_RATE);
			m_AISystem.LocomotionState.UpdateEvent();
		}
		#endregion
		#region 生成时需要用到的方法====================
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSNotWalkAI) { LSNotWalkAI src = other as LSNotWalkAI; }
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
		#endregion
	}
}
