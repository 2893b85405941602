/*
 * Groups four attack sub-states, BackAttack, PrepareAssault, OppoAssault and OppoAssault_Dash,
 * built through LSAIStateFactory, and enters PrepareAssault on begin. A player entity whose target
 * is of kind Bomb is instead redirected to the PlayerDestroys state of the intention state. It has
 * no fields of its own, so Overwrite only defers to the base and custom overwrites.
 */
using GameData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
	[Snapshot]
	public class LSAIIntention_Assault : LSAIState
	{
		#region 类型注册====================
		#endregion
		#region 构造函数====================
		public LSAIIntention_Assault()
			: base()
		{
		}
		public LSAIIntention_Assault(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}
		#endregion
		#region 类型逻辑数据收集函数====================
		#endregion
		#region class自定义接口方法============
		#endregion
		#region State载入/卸载========================
		//需要克隆的数据在这里传输
		protected override void OnStateInit()
		{
			// The sub-states are added before base.OnStateInit runs.
			AddSubState(LSAIStateFactory.CreateState(game, GameData.LSAI_State.BackAttack, this));
			AddSubState(LSAIStateFactory.CreateState(game, GameData.LSAI_State.PrepareAssault, this));
			AddSubState(LSAIStateFactory.CreateState(game, GameData.LSAI_State.OppoAssault, this));
			AddSubState(LSAIStateFactory.CreateState(game, GameData.LSAI_State.OppoAssault_Dash, this));
			base.OnStateInit();
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
			//如果是玩家自动寻路之队友特殊处理
			if (Parent.Kind == (int)CharacterKind.Player && Parent.AISystem.GetTarget() != null && Parent.AISystem.GetTarget().Kind == (int)CharacterKind.Bomb)
			{
				// This switches the parent intention state, not one of this state's own
				// sub-states.
				Parent.AISystem.IntentionState.GotoSubState((int)BehaviourData.LSAI_IState.PlayerDestroys);
			}
			else
				GotoSubState((int)BehaviourData.LSAI_IState.PrepareAssault, null);
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
		}
		protected override void OnUpdate()
		{
			base.OnUpdate();
		}
		#endregion
		#region 生成时需要用到的方法====================
		#endregion
		#region 不可删除 用于写入每个自己的逻辑=========
		#endregion
		#region 生成时需要用到的方法====================
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSAIIntention_Assault) { LSAIIntention_Assault src = other as LSAIIntention_Assault; }
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
		#endregion
	}
}
