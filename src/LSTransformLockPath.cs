/*
 * Keeps a path's start, end and direction but never moves the entity itself, since UpdatePosition
 * is empty. Position changes only through SetPos and the other inherited setters, and Overwrite
 * copies all three vectors.
 */
using GameData;
using UnityEngine;

namespace BattleLogic{
    [DeepCopy.Snapshot]
	public class LSTransformLockPath : LSTransform {
		private LSVector bornPos;
		private LSVector targetPos;
		private LSVector moveDir = LSVector.Zero;

        public void SetLockPathPos(LSVector startPos, LSVector endPos)
        {
            bornPos = startPos;
            targetPos = endPos;

            // The direction is the raw, non-normalized difference from start to end.
            moveDir = targetPos - bornPos;
        }

		public override void UpdatePosition () {
		}
        public override void Overwrite (LSComponent other)
		{
			if (this.HasOverwrite())
				return;
			if (other is LSTransformLockPath) {
				var r = other as LSTransformLockPath;
				bornPos = bornPos.Overwrite ((r).bornPos);
				targetPos = targetPos.Overwrite ((r).targetPos);
				moveDir = moveDir.Overwrite ((r).moveDir);
			}
			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
