/*
 * A behavior with no state of its own; Overwrite only runs the shared HasOverwrite check and then
 * passes the copy to the base class and the custom hook.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 碰撞的表现
    /// </summary>
	[Snapshot]
	public class LSSoulBehavior : LSBehavior 
	{

		/// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSComponent other)
		{
			if (LSBase.HasOverwrite(this))
				return;
			LSSoulBehavior otherZ = other as LSSoulBehavior;
			if (otherZ != null)
			{
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
