/*
 * Gives drop items a simpler movement step: velocity is scaled per axis, gravity is added, and a
 * blocked axis reverses its velocity so the item bounces. It also keeps an upspring counter that
 * callers manage, which is reset on pool reuse and copied by Overwrite.
 */
using UnityEngine;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
	public class LSTransformDropItem : LSTransform {
        //------------------功能函数-------------------
        //自定义设置向上跳跃的次数
        public void SetUpspringCount(int nCount) {
            // UpdatePosition never changes the counter; only these methods and Overwrite do.
            m_nCurUpspringCount = nCount;
        }
        //获得当前已向上跳跃的次数
        public int GetUpspringCount() {
            return m_nCurUpspringCount;
        }
        /// <summary>
        /// 加次数
        /// </summary>
        public void UpspringCountAdd() {
            m_nCurUpspringCount++;
        }
		public override void Init(LSGame game, object obj){
			base.Init(game, obj);
		}

		public override void InitOnGetFromPool(object param)
		{
			base.InitOnGetFromPool(param);
			// Pool reuse starts the count at zero, after the base resets the transform data.
			m_nCurUpspringCount = 0;
		}

		public override void ResetOnRecycleByPool()
		{
			base.ResetOnRecycleByPool();
		}

		public override void UpdatePosition(){
			lsTransformData.OldPosition = lsTransformData.Pos;
			lsTransformData.VecNextPos = lsTransformData.OldPosition;

			//加速度处理
			LSVector nextVel = new LSVector(0, 0, 0);
			// Each axis is scaled per 1000 and stored back through SetVelOnPredict. For example,
			// Vel.x 400 with VelXRatio 500 moves 200, and a ratio below 1000 keeps shrinking the
			// velocity on every update.
			nextVel.x = this.Vel.x * lsTransformData.VelXRatio / 1000;
			nextVel.y = this.Vel.y * lsTransformData.VelYRatio / 1000;
			nextVel.z = this.Vel.z * lsTransformData.VelZRatio / 1000;

			LSVector tempAcc = LSVector.Zero;
			tempAcc += lsTransformData.Acc;

			if(EnableGravity && InAir && !AirStay && !InActingOffset)
            {
				tempAcc.y -= lsTransformData.GravityScale;
			}
			nextVel = nextVel + tempAcc;
			lsTransformData.SetVelOnPredict (nextVel);
			lsTransformData.VecNextPos = Pos + nextVel;

			if (Pos != lsTransformData.VecNextPos) {
				bool canGoX = true;
				bool canGoZ = true;

				LSVector OldPosition = lsTransformData.OldPosition;
				LSVector VecNextPos = lsTransformData.VecNextPos;

				if (EnableGroundBlock) {
					game.GroundPickManager.TestCanGo (ref OldPosition, ref VecNextPos, out canGoX, out canGoZ);
					lsTransformData.OldPosition = OldPosition;
					lsTransformData.VecNextPos = VecNextPos;
				}

				if (!canGoX) {
					// A blocked axis flips its velocity, for the next position and the stored one.
					nextVel.x = -nextVel.x;
				}
				if (!canGoZ) {
					nextVel.z = -nextVel.z;
				}

				// After a bounce, the next position is rebuilt from Pos with the reversed
				// velocity, which discards the tester's adjusted position.
				if ((!canGoX) || (!canGoZ)) {
					lsTransformData.VecNextPos = Pos + nextVel;
					VecNextPos = lsTransformData.VecNextPos;
					lsTransformData.SetVelOnPredict (nextVel);
				}

				LSVector pos = Pos;
				// Ground height is sampled at the current position, not at the next one.
				lsTransformData.SetGroundHeightInUpdate( (int)game.GroundPickManager.CalculatePointHeight(ref pos));
				lsTransformData.SetPosByPredict(pos);
				//落地处理
				if (InAir || ForceCheckOnGround) {
					// Landing ignores the direction of vertical velocity and notifies only the
					// state machine, not the skill logic.
					if (VecNextPos.y <= GroundHeight) {
						VecNextPos.y = GroundHeight;
						InAir = false;
						Parent.Behavior.StateMain.ProcessMsg ((int)MsgID.MSG_COLLIDE_GROUND);
						ResetGravity ();
					}
				} else {
					VecNextPos.y = GroundHeight;
					nextVel.y = 0;
					lsTransformData.SetVelOnPredict (nextVel);
		        }

				lsTransformData.VecNextPos = VecNextPos;
			}

            // The final position always comes from VecNextPos, whether or not the block above ran.
            lsTransformData.SetPosByPredict(lsTransformData.VecNextPos);
			if (Parent.Visual != null) {
				Parent.Visual.SetPos (Pos, false, true);
			}
		}

		public override void Overwrite (LSComponent other)
		{
			if (this.HasOverwrite())
				return;
			if (other is LSTransformDropItem) {
				var r = other as LSTransformDropItem;
				m_nCurUpspringCount = (r).m_nCurUpspringCount;
			}
			base.Overwrite (other);
			Overwrite_Custom (other);
		}

		//------------------数据字典-------------------
        private int m_nCurUpspringCount = 0;
	}
}
