using libLockstep;
using Tableload;
using protocol;
using GameData;
using AbstractVisual;

namespace BattleLogic
{
	/// <summary>
	/// 场景逻辑
	/// 挂到场景的系统逻辑持有该对象
	/// </summary>
	public abstract class LSSceneLogic : LSBase
	{
		//场景通用注册器
		public LSAISceneBehavior  AISceneBehavior;

		public LSSceneLogic(LSGame game) : base(game)
		{
		}

		/// <summary>
		/// 帧数更新.
		/// </summary>
		public abstract void UpdateLockstep();

		/// <summary>
		/// 进入场景 要在这个方法里重置初始化数据
		/// </summary>
		public abstract void Active(int lastSceneID, LSScene activeScene);

		/// <summary>
		/// 切换场景
		/// </summary>
		public abstract void Deactive();
	}
}
