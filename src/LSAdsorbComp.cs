/*
 * Pulls entities toward the owner by giving each qualifying target an adsorb force field on its
 * transform. InitData loads an AdsorbForce config, and Start arms the effect. Update then counts
 * down the delay and duration. Once per configured period it rebuilds the search shape, clears the
 * fields it set last time, rescans with FindEntityAdsorb and JusticeEntityToUse, and applies the
 * field to targets that are not lying, steady, shielded, invulnerable or protected. m_listFind
 * carries the affected IDs between periods, so ClearData, Stop, Destroy and pool recycling can
 * remove the fields left behind.
 */
using System;
using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
	[Snapshot]
	public class LSAdsorbComp : LSLogicComponent
	{
		public eTargetType mode = eTargetType.Enemy;

		public bool activeEffect = false;

		/// <summary>
		/// IDs of the entities found by the latest scan; the fields are later removed by looking
		/// these IDs up again through the entity manager.
		/// </summary>
		public List<SSBuddyAndKindID> m_listFind = new List<SSBuddyAndKindID>();

		public XplCommon.AdsorbForce adsorbEffect = null;

		public int nLastFrame;

		public int nDelayFrameActive;

		/// <summary>
		/// Remaining active updates. A value of -1, which InitData uses for a configured duration
		/// of 0, never passes Update's positive check, so the effect lasts until stopped.
		/// </summary>
		public int nDurationTime;

		/// <summary>
		/// Apex (point0) and four base corners of the pyramid built by GenerateShape1Point for
		/// shape 1; JusticeEntityToUse tests targets against its five planes.
		/// </summary>
		protected LSVector point0;
		protected LSVector point1;
		protected LSVector point2;
		protected LSVector point3;
		protected LSVector point4;

		public override void Init(LSGame game, object obj)
		{
			base.Init(game, obj);
			nLastFrame = 0;
            m_listFind = new List<SSBuddyAndKindID>();
        }

		public override void InitOnGetFromPool(object param)
		{
			nLastFrame = 0;
			ClearData();
		}

		public override void ResetOnRecycleByPool()
		{
			ClearData();
		}

		public override void DetachFromWorld()
		{
			ClearData();
		}

		protected void ClearFindListAdsorbVel()
		{
			for (int i = 0; i < m_listFind.Count; i++)
			{
				if (game != null && Parent.EntityWorld.EntityManager != null)
				{
					LSEntity entity = Parent.EntityWorld.EntityManager.GetEntity(m_listFind[i].buddyID, m_listFind[i].kindID);
					if (entity != null)
						entity.Transform.ClearAdsorbField();
				}
			}
		}

		private void ClearData()
		{
			// Fields must be cleared before the list is emptied, since the stored IDs are the only
			// route back to the affected entities.
			ClearFindListAdsorbVel();
			m_listFind.Clear();
			activeEffect = false;
		}

		protected virtual void SetEntityStopPredict()
		{

		}

		public override void Update()
		{
			if (!activeEffect || adsorbEffect == null)
				return;

			// With a delay of 2, the first two updates after Start only count down, and the third
			// reaches the duration and period checks.
			if (nDelayFrameActive > 0)
			{
				nDelayFrameActive--;
				return;
			}

			// This counts updates rather than applications, because it runs before the period
			// check. A duration of 3 lets two updates continue, and the third removes every field
			// and deactivates.
			if (nDurationTime > 0)
			{
				nDurationTime--;
				if (nDurationTime == 0)
				{
					this.ClearFindListAdsorbVel();
					this.activeEffect = false;
					return;
				}
			}

			if (Parent.EntityWorld.EntityManager == null)
				return;

			// Allows one scan every m_nPeriod frames. With period 5 and the last application at
			// frame 10, frames 11 to 14 return here and frame 15 proceeds. Because nLastFrame
			// starts at 0, the first scan waits until the frame index reaches the period.
			if (Parent.EntityWorld.GetFrameIndex() - nLastFrame < adsorbEffect.m_nPeriod)
				return;

			if (adsorbEffect.m_tAdsorbShape == (int)eAdsorbShape.eAdsorb_shape_1)
				GenerateShape1Point();

			// Clears the previous targets before the list is rebuilt, so entities that have left
			// the shape lose their field.
			ClearFindListAdsorbVel();
			FindEntityAdsorb(m_listFind);

			int nCnt = m_listFind.Count;

			//执行所有的吸附
			for (int i = 0; i < nCnt; i++)
			{
				LSEntity entity = Parent.EntityWorld.EntityManager.GetEntity(m_listFind[i].buddyID, m_listFind[i].kindID);
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("{0} CheckAdsorbField :{1}", entity.BuddyID, PrintVelAdsorbCondition(entity)),
                                      Parent.EntityWorld, GameLogModule.lockstep);
                }
				if (entity == null)
					continue;

				if (entity.Behavior != null && entity.Behavior.InLay)
					continue;

				if (entity.SteadyComp != null && entity.SteadyComp.GetSteady() != 0)
					continue;
				
				if (entity.SteadyShieldComp != null && entity.SteadyShieldComp.IsInSteadyShield())
					continue;

				if (entity.GodComp != null && entity.GodComp.IsGod())
                    continue;

                // The double negation reduces to skipping when IsInProtect, IsInForceProtectedTime
                // or IsProtect is true.
                if(entity.CountProtectComp != null && (!(!entity.CountProtectComp.IsInProtect() && !entity.CountProtectComp.IsInForceProtectedTime()) || entity.CountProtectComp.IsProtect()))
                    continue;

                entity.Transform.ClearAdsorbField();
				entity.Transform.ModifyAdsorbField(adsorbEffect.m_nForceField, adsorbEffect.m_vecOffset, Parent);

				if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
				{
					game.DebugLogger.LogDebug(string.Format("{0} ModifyAdsorbField m_nForceField:{1} m_vecOffset:{2}",
													   entity.BuddyID, adsorbEffect.m_nForceField, adsorbEffect.m_vecOffset),
									  Parent.EntityWorld, GameLogModule.lockstep);
				}
			}
			nLastFrame = Parent.EntityWorld.GetFrameIndex();
		}

		private string PrintVelAdsorbCondition(LSEntity entity)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (entity != null)
            {
                sb.AppendFormat("InLay:{0}  ", entity.Behavior != null && entity.Behavior.InLay);
                sb.AppendFormat("Steady:{0} ", (entity.SteadyComp != null && entity.SteadyComp.GetSteady() != 0));
                sb.AppendFormat("IsInSteadyShield:{0}   ", (entity.SteadyShieldComp != null && entity.SteadyShieldComp.IsInSteadyShield()));
                sb.AppendFormat("IsGod:{0}  ", (entity.GodComp != null && entity.GodComp.IsGod()));
                if (entity.CountProtectComp != null)
                {
                    sb.AppendFormat("IsInProtect:{0}    ", entity.CountProtectComp.IsInProtect());
                    sb.AppendFormat("IsInForceProtectedTime:{0} ", entity.CountProtectComp.IsInForceProtectedTime());
                    sb.AppendFormat("IsProtect:{0}  ", entity.CountProtectComp.IsProtect());
                }
            }
            else
            {
                sb.Append("entity == null");
            }
			return sb.ToString();
        }

		/// <summary>
		/// Mirrors the offset and param3 on x when the owner faces left, so the pyramid follows
		/// facing. The apex is the owner's position plus the offset. Each base corner lies
		/// fSecondAxisLen away along param3, turned about the vertical axis by plus or minus
		/// m_nShape1Param1 and then about temp1 by plus or minus m_nShape1Param2. If a cosine or
		/// param3.x is zero, the method logs an error and keeps the old points.
		/// </summary>
		protected void GenerateShape1Point()
		{
			LSVector entityPos = adsorbEffect.m_vecOffset;
			if (!Parent.Transform.FaceRight)
				entityPos = new LSVector(-entityPos.x, entityPos.y, entityPos.z);

			LSVector originPos = Parent.Transform.Pos + entityPos;//根据朝向特殊化
			LSVector param3 = adsorbEffect.m_vecShape1Param3;
			if (!Parent.Transform.FaceRight)
			{
				param3.x = -param3.x;
			}

			int cos1 = LSAccurateTrigon.Cos(adsorbEffect.m_nShape1Param1);
			int cos2 = LSAccurateTrigon.Cos(adsorbEffect.m_nShape1Param2);
			if (cos1 == 0 || cos2 == 0 || param3.x == 0)
			{
				LSLog.LogError("adsorb param is wrong");
				return;
			}

			// The edge length is divided by both cosines, so it grows as the angles widen. When
			// each cosine is half of TRIGON_BASE, the length is four times the magnitude of
			// param3.
			long fSecondAxisLen = param3.magnitude * LSAccurateTrigon.TRIGON_BASE * LSAccurateTrigon.TRIGON_BASE / cos1 / cos2;
			// A horizontal vector at right angles to param3's x-z direction, because its dot with
			// (x, _, z) is -z + z = 0. It serves as the axis of the second rotation.
			LSVector temp1 = new LSVector(-param3.z / param3.x, 0, 1);
			temp1 = temp1.normalized;

			int left = 1;
			if (param3.x > 0)
			{
				left = -1;
			}

			LSVector axisRotatePerp = LSVector.RotateAroundAxis(param3, new LSVector(0, 10000, 0), adsorbEffect.m_nShape1Param1);
			LSVector point41 = LSVector.RotateAroundAxis(axisRotatePerp, temp1, adsorbEffect.m_nShape1Param2);

			LSVector axisRotatePerp1 = LSVector.RotateAroundAxis(param3, new LSVector(0, 10000, 0), adsorbEffect.m_nShape1Param1 * left);
			LSVector point11 = LSVector.RotateAroundAxis(axisRotatePerp1, temp1, -adsorbEffect.m_nShape1Param2 * left);

			LSVector axisRotatePerp3 = LSVector.RotateAroundAxis(param3, new LSVector(0, 10000, 0), -adsorbEffect.m_nShape1Param1);
			LSVector point31 = LSVector.RotateAroundAxis(axisRotatePerp3, temp1, -adsorbEffect.m_nShape1Param2);

			LSVector axisRotatePerp2 = LSVector.RotateAroundAxis(param3, new LSVector(0, 10000, 0), -adsorbEffect.m_nShape1Param1 * left);
			LSVector point21 = LSVector.RotateAroundAxis(axisRotatePerp2, temp1, adsorbEffect.m_nShape1Param2 * left);

			point0 = originPos;
			point1 = originPos + (point41.normalized * fSecondAxisLen / 10000);
			point2 = originPos + (point11.normalized * fSecondAxisLen / 10000);
			point3 = originPos + (point31.normalized * fSecondAxisLen / 10000);
			point4 = originPos + (point21.normalized * fSecondAxisLen / 10000);
		}

		/// <summary>
		/// Rebuilds buddyList from scratch. It adds world entities that pass JusticeEntityToUse,
		/// then summons that have a monster behavior, but only when the owner's behavior data has
		/// IsAdsorb set. It returns true if anything was added.
		/// </summary>
		public bool FindEntityAdsorb(List<SSBuddyAndKindID> buddyList)
		{
			bool bFind = false;

			buddyList.Clear();

			List<LSEntity> searchResult = new List<LSEntity>();

			List<LSEntity> list = null;

			list = Parent.EntityWorld.EntityCollection.EntityList;

			int nCnt = list.Count;

			for (int i = 0; i < nCnt; i++)
			{
				if (JusticeEntityToUse(list[i]))
				{
					searchResult.Add(list[i]);
					bFind = true;
				}
			}

			list = Parent.EntityWorld.EntityCollection.Summons;

			nCnt = list.Count;

			for (int i = 0; i < nCnt; i++)
			{
				LSEntity summoner = list[i];
				if (summoner == null)
					continue;

				LSMonsterBehavior behavior = summoner.GetComponent<LSBehavior>() as LSMonsterBehavior;

				if (behavior == null)
					continue;

				if (!Parent.BehaviorData.IsAdsorb)
					continue;

				if (JusticeEntityToUse(list[i]))
				{
					searchResult.Add(list[i]);
					bFind = true;
				}
			}

			for (int i = 0; i < searchResult.Count; i++)
			{
				SSBuddyAndKindID target = new SSBuddyAndKindID();
				target.buddyID = searchResult[i].BuddyID;
				target.kindID = (LSEntityKind)searchResult[i].Kind;
				buddyList.Add(target);
			}

			return bFind;
		}

        /// <summary>
        /// 待筛选单位建议满足的条件
        /// </summary>
        public bool JusticeEntityToUse(LSEntity target)
		{
			// A target qualifies when it is alive, aimable, not broken from adsorb, not
			// invulnerable or in protect, accepted by mode, and inside the configured shape. Shape
			// values other than 0 and 1 skip the position test.
			if (target == null)
				return false;

			if (!target.Attribute.IsAlive)//已经死亡
				return false;

			if (target.Attribute != null && !target.Attribute.IsCanbeAimed())
				return false;


			if (adsorbEffect != null)
			{
				if (target.Visual != null && target.Visual.GetBrokenAdsorb())
					return false;
				if (target.GodComp != null && target.GodComp.IsGod())
					return false;
				if (target.CountProtectComp != null && target.CountProtectComp.IsInProtect())
					return false;
            }


			eCampRelationship campRelationship = BattleInfoDefine.GetCampRelationShip((eCampKind)Parent.Camp, (eCampKind)target.Camp);
			bool isSelf = Parent == target;

			bool isCampEnough = false;//阵营关系是否合适
			// Partner accepts anyone but the owner regardless of camp. A mode not listed here
			// leaves isCampEnough false, so every target is rejected.
			switch (mode)
			{
				case eTargetType.Enemy:
					isCampEnough = campRelationship == eCampRelationship.CampEnemy;
					break;
				case eTargetType.Partner:
					isCampEnough = !isSelf;
					break;
				case eTargetType.All:
					isCampEnough = true;
					break;
				case eTargetType.Ally:
					isCampEnough = campRelationship == eCampRelationship.CampSelf;
					break;
			}

			if (isCampEnough == false)
				return false;

			// Shape 0 is a box centred on the owner's position with half-extents taken from
			// m_vecShape0Param, and a zero vector disables it. With half-extents (200, 100, 50), a
			// body box 150 away on x and 60 away on z fails on z.
			if (adsorbEffect.m_tAdsorbShape == (int)eAdsorbShape.eAdsorb_shape_0)
			{
				if (adsorbEffect.m_vecShape0Param != LSVector.Zero)
				{
					LSVector targetEntityBodyBoxPos = target.Model.GetBodyBoxPos();
					int fOffset = (int)Math.Abs(targetEntityBodyBoxPos.x - Parent.Transform.Pos.x);
					if (fOffset > adsorbEffect.m_vecShape0Param.x) return false;

					fOffset = (int)Math.Abs(targetEntityBodyBoxPos.z - Parent.Transform.Pos.z);
					if (fOffset > adsorbEffect.m_vecShape0Param.z) return false;

					fOffset = (int)Math.Abs(targetEntityBodyBoxPos.y - Parent.Transform.Pos.y);
					if (fOffset > adsorbEffect.m_vecShape0Param.y)
						return false;
				}
			}
			else if (adsorbEffect.m_tAdsorbShape == (int)eAdsorbShape.eAdsorb_shape_1)
			{
				// m1 to m4 are the normals of the four side faces through the apex, and m5 is the
				// normal of the base through point1 to point3. The target is inside when it lies
				// on the non-negative side of all five planes, with each measured from a point on
				// that plane.
				LSVector targetEntityBodyBoxPos = target.Model.GetBodyBoxPos();

				LSVector v2 = targetEntityBodyBoxPos - point0;
				LSVector v3 = targetEntityBodyBoxPos - point1;
				LSVector v4 = targetEntityBodyBoxPos - point2;
				LSVector v5 = targetEntityBodyBoxPos - point3;
				LSVector v6 = targetEntityBodyBoxPos - point4;

				LSVector m1 = LSVector.Cross(point1 - point0, point2 - point0) / 10000;
				LSVector m2 = LSVector.Cross(point2 - point0, point3 - point0) / 10000;
				LSVector m3 = LSVector.Cross(point3 - point0, point4 - point0) / 10000;
				LSVector m4 = LSVector.Cross(point4 - point0, point1 - point0) / 10000;
				LSVector m5 = LSVector.Cross(point3 - point1, point2 - point1) / 10000;

				bool bInRange1 = LSVector.Dot(m1, v2) >= 0 && LSVector.Dot(m2, v2) >= 0 && LSVector.Dot(m3, v2) >= 0 && LSVector.Dot(m4, v2) >= 0 && LSVector.Dot(m5, v5) >= 0;

				if (!bInRange1)
					return false;
			}

			return true;
		}

		//初始化数据
		public void InitData(XplCommon.AdsorbForce adsorbForce)
		{
			adsorbEffect = adsorbForce;

			if (adsorbEffect == null)
				return;

			nDelayFrameActive = adsorbEffect.m_nDelayTimeActive;

			if (adsorbEffect.m_nDurationTime == 0)
				nDurationTime = -1;
			else
				nDurationTime = adsorbEffect.m_nDurationTime;

			mode = (eTargetType)adsorbEffect.m_tTargetType;
		}

		public void Start()
		{
			activeEffect = true;
			if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
			{
				game.DebugLogger.LogDebug(string.Format("LSAdsobComp Start nDurationTime:{0}", nDurationTime),
												  Parent.EntityWorld, GameLogModule.lockstep);
			}
		}

		public void Stop()
		{
			this.ClearData();
		}

		public override void Destroy()
		{
			base.Destroy();
			this.ClearData();
		}

		public override void Overwrite(LSComponent other)
		{
            // Copies snapshot state once per overwrite pass. The config is shared by reference,
            // and the ID list is overwritten into this instance's own list, which is allocated
            // first if missing.
            if (LSBase.HasOverwrite(this))
                return;

			if (other is LSAdsorbComp)
			{
				var com = other as LSAdsorbComp;
				nLastFrame = com.nLastFrame;
				nDelayFrameActive = com.nDelayFrameActive;
				nDurationTime = com.nDurationTime;
				mode = com.mode;
				activeEffect = com.activeEffect;
				if (com.m_listFind == null)
				{
					m_listFind = null;
				}
				else
				{
					if (m_listFind == null)
						m_listFind = new List<SSBuddyAndKindID>();
					GameDataExtension.Overwrite(m_listFind, com.m_listFind);
				}
				adsorbEffect = com.adsorbEffect;
				point0 = point0.Overwrite(com.point0);
				point1 = point1.Overwrite(com.point1);
				point2 = point2.Overwrite(com.point2);
				point3 = point3.Overwrite(com.point3);
				point4 = point4.Overwrite(com.point4);
			}

			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
