/*
 * Moves a catcher's held targets each frame, driven by its BehaviorData_Catch. While a catch is
 * active, Update first interpolates the held offset and rotation from the current acting's
 * keyframes (non-missiles only). It then places every still-held target on the catcher, releases
 * all targets when IsToRelease is set, and plays a pending acting on the targets. PrevKF, NextKF,
 * their frame indices and NotHaveNextBoxData live in the Catch data between frames.
 * UpdateTargetTransform, GetNextNode and LerpForBox share that state. SetTargetUnCarry releases
 * targets and also resolves dead or airborne ones.
 */
using GameData;
using static GameData.XplActTemplate.StructActTemplate.FrameData;
using libLockstep;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleLogic
{
    /// <summary>
    /// 抓捕目标组件
    /// </summary>
    public class Behavior_CatchTarget : BehaviorSystemBase
    {
        #region 字段成员
        #region 缓存数据
        private BehaviorData_Catch behaviorData;
        /// <summary>
        /// 组件行为参数
        /// </summary>
        private BehaviorData_Catch BehaviorData
        {
            get
            {
                if (behaviorData == null)
                    behaviorData = Parent.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataId.Catch);
                return behaviorData;
            }
        }
        #endregion
        #endregion

        #region 更新
        public override void Update()
        {
            // The offset is computed before targets are placed, and placement runs before release,
            // so a target let go this frame is first moved with the catcher.
            if (BehaviorData.IsCatchBegin)
            {
                if (!Parent.IsMissile)
                    UpdateTargetTransform();

                UpdateTargetPos();
                if (BehaviorData.IsToRelease)
                {
                    SetTargetUnCarry();
                    BehaviorData.IsCatchBegin = false;
                    BehaviorData.IsToRelease = false;
                }

                // TargetActingId is cleared after playing, so each request is issued once.
                if (BehaviorData.TargetActingId != null)
                {
                    PlayTargetActing();
                    BehaviorData.TargetActingId = null;
                }
            }
        }
        #endregion

        #region 松开目标
        /// <summary>
        /// 松开抓捕
        /// </summary>
        /// <param name="isBreak"></param>
        public void SetTargetUnCarry(bool isBreak = false)
        {
            // Each non-null target has its catch flag cleared and is set at a ground-fixed
            // position near the catcher with zero rotation. If it is no longer alive, it dies with
            // DeadType.Throw. If the catch was broken while it is above GroundHeight, it drops to
            // the ground. The list is cleared afterwards.
            if (BehaviorData.TargetList.Count > 0)
            {
                List<LSEntity> list = BehaviorData.TargetList;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        list[i].BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataId.Catch).IsBeCatching = false;
                        LSVector catchTargetPos = list[i].Transform.Pos;
                        LSVector parentPos = Parent.Transform.Pos;
                        // FixNextPos takes both positions by ref and may adjust catchTargetPos
                        // before it is applied.
                        game.GroundPickManager.FixNextPos(ref parentPos, ref catchTargetPos);

                        list[i].Transform.SetPos(catchTargetPos, true);
                        list[i].Transform.Rotation = LSVector.Zero;
                        if (!list[i].Attribute.IsAlive)
                        {
                            list[i].Behavior.DoDead(DeadType.Throw, list[i].Killer);
                        }
                        else
                        {
                            if (BehaviorData.IsBreak && list[i].Transform.Pos.y > list[i].Transform.GroundHeight)
                            {
                                list[i].GetComponent<LSBehavior>().BeDropGround(Parent);
                            }
                        }
                    }
                }

                BehaviorData.ClearTarget();
            }
        }
        #endregion

        #region 更新目标坐标
        /// <summary>
        /// 更新目标坐标
        /// </summary>
        private void UpdateTargetPos()
        {
            List<LSEntity> catchTargetList = BehaviorData.TargetList;
            if (catchTargetList.Count > 0)
            {
                for (int i = 0; i < catchTargetList.Count; i++)
                {
                   
                    // Slots nulled on an earlier pass are skipped.
                    if (catchTargetList[i] != null && catchTargetList[i].Behavior != null)
                    {
                        // A target no longer flagged as caught is set down like a released one,
                        // and its slot is nulled in place so later indices stay stable.
                        if (catchTargetList[i].IsBeCatching == false)
                        {
                            LSVector catchTargetPos = catchTargetList[i].Transform.Pos;
                            LSVector parentPos = Parent.Transform.Pos;
                            game.GroundPickManager.FixNextPos(ref parentPos, ref catchTargetPos);
                            catchTargetList[i].Transform.SetPos(catchTargetPos, true);
                            catchTargetList[i].Transform.Rotation = LSVector.Zero;
                            catchTargetList[i] = null;
                        }
                        else
                            CatchTargetFollow(catchTargetList[i]);
                    }
                }
            }
        }
        #endregion

        #region 演技跟随
        public void CatchTargetFollow(LSEntity catchTarget)
        {
            if (!Parent.IsMissile)
            {
                LSVector vPos = Parent.Model.GetAttackBox("TargetPos")._center;
                LSBox nBox = catchTarget.Model.GetAttackBox(BehaviorData.CatchNode);
                LSVector targetPos = catchTarget.Transform.Pos;
                // Without a CatchNode box the target's own position is used, so its origin is
                // aligned with TargetPos.
                if (nBox != null)
                {
                    targetPos = nBox._center;
                }

                // Worked example: the catcher's TargetPos box is centred at (5,1,0), and the
                // target at (2,0,0) has its node box at (2,1,0). The node sits (0,1,0) above the
                // target, so effectPos is (5,0,0) and the node lands on (5,1,0) before
                // CurTargetOffset is added.
                LSVector effectPos = vPos - (targetPos - catchTarget.Transform.Pos);
                catchTarget.Transform.SetPos(effectPos + BehaviorData.CurTargetOffset, false);

                catchTarget.Transform.Rotation = BehaviorData.CurTargetRotation;
            }
            else
            {
                // Missiles carry the target at a fixed offset taken from the launch's catch
                // parameters, and the rotation is left unchanged.
                catchTarget.Transform.SetPos(Parent.Transform.Pos + (Parent.Behavior as LSMissileBehavior).MissileLaunch.m_oCatchParam.m_vecPosOffset, false);

            }
        }
        #endregion

        #region 播放目标演技
        /// <summary>
        /// 播放目标演技
        /// </summary>
        public void PlayTargetActing()
        {
            if (BehaviorData.TargetList.Count > 0)
            {
                for (int i = 0; i < BehaviorData.TargetList.Count; ++i)
                {
                    LSEntity oTarget = BehaviorData.TargetList[i];
                    if (oTarget != null && oTarget.BehaviorData != null)
                    {
                        BehaviorData_Catch oBehaviorData = oTarget.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataId.Catch);                           
                        
                        
                        // Only targets whose own Catch data still reports IsBeCatching receive the
                        // acting, with the catcher as its source.
                        if (oTarget != null && oBehaviorData != null && oTarget.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataId.Catch).IsBeCatching)
                        {
                            oTarget.Behavior.DoHitAction(BehaviorData.TargetActingId, Parent,false);
                        }
                    }
                }
            }
        }
        #endregion

        #region 获取下一个关键帧数据
        /// <summary>  
        /// 获得下一个关键帧数据  
        /// </summary>  
        /// <param name="frameIndex">帧索引值</param>  
        /// <param name="nextFrameIndex">下一帧的关键字</param>  
        /// <returns>下一关键帧</returns>  
        CatchTargetTransform GetNextNode(int frameIndex, out ushort nextFrameIndex)
        {
            // Returns the first entry in enumeration order whose key is greater than frameIndex,
            // with its key in nextFrameIndex, or null and 0 if there is none. This gives the next
            // keyframe only if the dictionary enumerates keys in ascending order. Passing -1 finds
            // the first keyframe at 0 or later.
            CatchTargetTransform nextKF = null;
            nextFrameIndex = 0;
            Dictionary<int, CatchTargetTransform> frames = Parent.BehaviorData.CurActing.dictCatchTargetTransformFrame;
            foreach (KeyValuePair<int, CatchTargetTransform> frame in frames)
            {
                if (frame.Key > frameIndex)
                {
                    nextFrameIndex = (ushort)frame.Key;
                    nextKF = frame.Value;
                    break;
                }
            }
            return nextKF;
        }
        #endregion

        #region 坐标偏移 
        /// <summary>
        /// 坐标偏移 
        /// </summary>
        public void UpdateTargetTransform()
        {
            // With no acting there are no keyframes to read. NotHaveNextBoxData latches once the
            // last keyframe is applied, so later calls keep the held values.
            if (Parent.BehaviorData.CurActing == null) return;
            int curIndex = Parent.BehaviorData.CurActing.CurTimeIndex;
            bool isNotHaveNextData = BehaviorData.NotHaveNextBoxData;
            if (isNotHaveNextData)
                return;

            // Indices are copied locally, updated through the out parameters below, and written
            // back at the end even when nothing was found.
            ushort preIndex = BehaviorData.PrevKF_frameIndex;
            ushort nextIndex = BehaviorData.NextKF_frameIndex;

            //如果没有前一关键帧，也就是    
            //1 第一次调用，判断curIndex <=0，寻找大于curIndex的第一个关键帧，如果没找到，则进入异常分支  
            //2 curIndex > 0，寻找大于curIndex的第一个关键帧，如果没找到，则进入异常分支  
            if (BehaviorData.PrevKF == null)
            {
                BehaviorData.PrevKF = GetNextNode(-1, out preIndex);
            }


            //如果前一关键帧不为空且curIndex在当前dic中  
            if (BehaviorData.PrevKF != null && (curIndex >= preIndex))
            {
                //如果没有下一关键帧，则说明是第一次调用，找到所有帧中第一个比curIndex大的关键帧  
                if (BehaviorData.NextKF == null)
                    BehaviorData.NextKF = GetNextNode(preIndex, out nextIndex);

                //如果存在下一关键帧且curIndex不在当前区间内，即下一区间内  
                //则将下一关键帧赋值给前一关键帧，找到下一个最逼近curIndex的关键帧作赋值给后关键帧  
                //这样就有前后两个关键帧，其中curIndex在这两个关键帧之间  
                if (BehaviorData.NextKF != null && (curIndex >= nextIndex))
                {
                    // Advances one keyframe per call, so if curIndex jumps past several keyframes
                    // it catches up over several frames. Example with keys 0, 10 and 20 and
                    // curIndex 15: prev 0 and next 10 become prev 10 and next 20, and LerpForBox
                    // gets value 5 of total 10.
                    BehaviorData.PrevKF = BehaviorData.NextKF;
                    preIndex = nextIndex;
                    BehaviorData.NextKF = GetNextNode(preIndex, out nextIndex);
                }

                //如果这个次级关键帧不为空，表示找到两个帧，curIndex在这两个帧之间，则进行box的插值计算  
                // 如果这次级关键帧为空，则表示，当前关键帧为所有关键帧的最后一个，则将每一帧的碰撞盒赋值给当前帧  
                if (BehaviorData.NextKF != null)
                {
                    LerpForBox(BehaviorData.PrevKF, preIndex, BehaviorData.NextKF, nextIndex, (ushort)curIndex);
                }
                else
                {
                    // After the last keyframe, its rotation and offset are held and
                    // NotHaveNextBoxData stops further lookups.
                    BehaviorData.CurTargetRotation = BehaviorData.PrevKF.m_vecRotation;
                    BehaviorData.CurTargetOffset = BehaviorData.PrevKF.m_vecOffset;

                    BehaviorData.NotHaveNextBoxData = true;
                }
            }

            BehaviorData.PrevKF_frameIndex = preIndex;
            BehaviorData.NextKF_frameIndex = nextIndex;
        }

        /// <summary>
        /// Uses a's values at a's own frame and b's values at or beyond b's frame. In between, only
        /// rotation is blended by LSVector.Lerp with value as step and total as span, while offset
        /// stays at a's. When both rotations are equal, the current values are left unchanged.
        /// </summary>
        protected void LerpForBox(CatchTargetTransform a, ushort aIndex, CatchTargetTransform b, ushort bIndex, int frameIndex)
        {
            int value = frameIndex - aIndex;
            int total = bIndex - aIndex;
            if (value == 0)
            {
                BehaviorData.CurTargetRotation = a.m_vecRotation;
                BehaviorData.CurTargetOffset = a.m_vecOffset;
            }
            else if (value >= total)
            {
                BehaviorData.CurTargetRotation = b.m_vecRotation;
                BehaviorData.CurTargetOffset = b.m_vecOffset;
            }
            else
            {
                if (a.m_vecRotation != b.m_vecRotation)
                {
                    BehaviorData.CurTargetRotation = LSVector.Lerp(ref a.m_vecRotation, ref b.m_vecRotation, value, total);
                    BehaviorData.CurTargetOffset = a.m_vecOffset;
                }
            }
        }
        #endregion



        /// <summary>
        /// Copies behaviorData from other: null when other has none, otherwise into this instance's
        /// own object, which is created first if needed.
        /// </summary>
        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is Behavior_CatchTarget)
            {
                Behavior_CatchTarget typedThing = other as Behavior_CatchTarget;
                {
                    if (typedThing.behaviorData == null)
                    {
                        this.behaviorData = null;
                    }
                    else
                    {
                        if (this.behaviorData == null) this.behaviorData = new BehaviorData_Catch();
                        this.behaviorData.Overwrite(typedThing.behaviorData);
                    }
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
