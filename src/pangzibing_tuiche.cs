/*
 * A script AI whose only behavior is in NewAction, run on each SkillEnd message: it registers a
 * target and, when PrepareRandomAttack succeeds, queues the prime skill. Begin, update and end do
 * nothing.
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
	public class pangzibing_tuiche : LSAIScript
	{
		#region 类型注册========================
		//动态构造函数注册模块
		public static void RegisteCtor()
		{
			//对所有构造函数进行注册
			LSGame nullGame = null;
			// The created instances are not kept.
			var newpangzibing_tuiche = new pangzibing_tuiche(nullGame);
			var newpangzibing_tuiche1 = new pangzibing_tuiche(nullGame, 0, null);
			var newpangzibing_tuiche2 = new pangzibing_tuiche(nullGame, 0, null, null);
		}
		#endregion
		#region 构造函数========================
		public pangzibing_tuiche()
			: base()
		{
		}

		public pangzibing_tuiche(LSGame game)
			: base(game)
		{
		}

		public pangzibing_tuiche(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}
		public pangzibing_tuiche(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem)
			: base(game, stateid, parent, baseAISystem)
		{
		}
		#endregion
		#region State载入/卸载========================
		protected override void OnStateInit()
		{
			base.OnStateInit();
		}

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
			//锁定目标
			if (m_AISystem.RegisterTarget())
			{
				//锁定成功之后立刻进攻
				if (m_AISystem.PrepareRandomAttack())
				{
					// Queues m_PrimeSkillID from the AI system rather than a skill chosen here.
					m_AISystem.LocomotionState.AddSkillEvent((int)LocomotionMsgCode.NewSkill, m_AISystem.m_PrimeSkillID);
				}

				// The ScriptMsgCode.NewAction event and UpdateEvent are reached only after a
				// target is registered; when registration fails nothing at all is queued.
				m_AISystem.LocomotionState.AddEvent((int)ScriptMsgCode.NewAction, 2 * Config.FRAME_RATE);
				m_AISystem.LocomotionState.UpdateEvent();
			}
		}
		#endregion
		#region 生成时需要用到的方法====================
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is pangzibing_tuiche) { pangzibing_tuiche src = other as pangzibing_tuiche; }
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
		#endregion
	}
}
