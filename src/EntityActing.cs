/*
 * Base state of an entity's action: the template in m_ActingData, the list of animations it plays,
 * and the playback position and finish flag that subclasses advance. InitFrameData swaps in a new
 * template, records the previous action's name and rebuilds the animation list from the template's
 * frame data. The read-only properties pass template values through. OverrideData copies playback
 * state from another action, while Overwrite also copies the template and the animation list.
 */
using System.Collections.Generic;
using GameData;
using DeepCopy;
using GFramework;

namespace BattleLogic
{
    /// <summary>实体的动作,基类</summary>
    public partial class EntityActing : ISnapshotData
    {
        #region 配置数据

        public XplActTemplate.StructActTemplate m_ActingData;    //动作的静态数据
        /// <summary>
        /// Built by InitFrameData in ascending frame order, one entry for each frame that carries
        /// animation data.
        /// </summary>
        public List<ActingAnimation> animationArray;             // 表现动作数组

        #endregion

        #region 动作显示相关属性

        protected int curAnimIndex;                  //当前动画播放索引
        protected int finalAnimSpeed = 1000;         //动画播放速度
        public string CurSymbolName                  //骨骼名称
        {
            // Indexes animationArray directly, so it throws when curAnimIndex lies outside the
            // list, for example when the list is empty.
            get { return animationArray[curAnimIndex].symbolName; }
        }
        protected int curFrameIndex;                 //动作当前播放帧次序
        protected int lastActFrameIndex;             //动作上一次播放到的动画变化帧次序
        protected int nextTargetFrameIndex;          //记录下一个目标帧

        #endregion

        #region 状态属性

        protected bool isFinish;               //动作是否结束
        public bool IsFinish
        {
            get { return isFinish; }
        }
        protected string lastActingName;
        protected string curAnimationName;

        #endregion

        #region 接口属性

        public int FrameArrayLength
        {
            // Unlike ActingName, these pass-through properties read m_ActingData without a null
            // check and need a template to be set.
            get { return m_ActingData.m_nActingFrameLength; }
        }

        public string ActingName
        {
            get
            {
                // An empty string stands for no action; LastActingName returns the same when no
                // name was recorded.
                if (m_ActingData == null) return "";
                return m_ActingData.m_strActID;
            }
        }

        public string LastActingName
        {
            get
            {
                if (lastActingName == null) return "";
                return lastActingName;
            }
        }

        public string CurAnimationName
        {
            get
            {
                return curAnimationName;
            }
        }

        public int CurTimeIndex
        {
            get
            {
                return curFrameIndex;
            }
        }

        public int AutoNext
        {
            get { return m_ActingData.m_nAutoNext; }
        }

        public int HitNext
        {
            get { return m_ActingData.m_nHitNext; }
        }

        public int HitNextCut
        {
            get { return m_ActingData.m_nHitNextCut; }
        }

        public int PressNext
        {
            get { return m_ActingData.m_nPressNext; }
        }

        public int ActingClass
        {
            get
            {
                return m_ActingData.m_nActingClass;
            }
        }

        public XplActTemplate.StructActTemplate.WaitMissileHit WaitMissileHitData
        {
            get { return m_ActingData.m_oWaitMissileHit; }
        }

        public List<XplCommon.AttackPhysEffect> AttackPhysEffects
        {
            get { return m_ActingData.m_oAttackPhysEffects; }
        }
        #endregion

        /// <summary>清除动画播放速度</summary>
        public void ClearAnimSpeed()
        {
            // Restores the initial value of 1000.
            finalAnimSpeed = 1000;
        }

        /// <summary>获取当前帧动作的动画索引</summary>
        public int GetFrameAnimationIndex(int startFrame)
        {
            // Returns the first entry that starts exactly at startFrame; when none matches it
            // returns 0, the same result as a match on the first entry.
            for (int i = 0; i < animationArray.Count; i++)
            {
                if (animationArray[i].startFrame == startFrame)
                {
                    return i;
                }
            }
            return 0;
        }

        public virtual void OnUpdate()
        {

        }

        /// <summary>重置动作的数据</summary>
        /// <param name="actingData">动作的静态表数据</param>
        /// <param name="isRefresh">是否重置状态</param>
        public virtual void ResetData(XplActTemplate.StructActTemplate actingData, bool isRefresh = false) { }

        /// <summary>初始化动作显示帧数组</summary>
        public virtual void InitFrameData(XplActTemplate.StructActTemplate actingData)
        {
            // Read before m_ActingData is replaced, so it records the outgoing action's name, or
            // an empty string on the first call.
            lastActingName = ActingName;
            this.m_ActingData = actingData;

            // The list is cleared and reused rather than replaced, so any holder of the old
            // reference sees the new contents.
            if (animationArray == null)
            {
                animationArray = new List<ActingAnimation>();
            }
            else
            {
                animationArray.Clear();
            }

            int prevFrameIndex = -1;
            if (actingData != null && actingData.m_oFrameDatas != null)
            {
                for (int i = 0; i < actingData.m_oFrameDatas.Count; i++)
                {
                    int actingFrameIndex = actingData.m_oFrameDatas[i].m_nFrameIndex;
                    // Walks prevFrameIndex up to each frame's index, so a frame counts only when
                    // its index is higher than every earlier one: indices 0, 5, 5, 3 add entries
                    // for 0 and 5 and skip the second 5 and the 3. Frames without animation data
                    // still advance prevFrameIndex.
                    while (actingFrameIndex > prevFrameIndex)
                    {
                        prevFrameIndex++;
                        if (actingFrameIndex == prevFrameIndex)
                        {
                            // 动作帧数据
                            if (actingData.m_oFrameDatas[i].m_oAnimationData != null)
                            {
                                var animation = new ActingAnimation();
                                // 渲染动作
                                animation.animationId = actingData.m_oFrameDatas[i].m_oAnimationData.m_strAnimationId;
                                animation.startFrame = actingFrameIndex;
                                animation.autoNext = actingData.m_oFrameDatas[i].m_oAnimationData.m_bAutoNext;
                                animation.symbolName = actingData.m_oFrameDatas[i].m_oAnimationData.m_strSymbolName;
                                animationArray.Add(animation);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>播放相机震动参数</summary>
        protected virtual void PlayCameraShake(XplCommon.ActCameraShake cameraShake)
        {
            // Hands the shake parameters to the shared CameraManager instance.
            LSSingleton<CameraManager>.Instance.ShakeCamera(cameraShake);
        }

        /// <summary>
        /// Copies only playback and status fields; the template, the animation list and
        /// nextTargetFrameIndex keep their current values.
        /// </summary>
        public virtual void OverrideData(BattleEntityActing entityActing)
        {
            curAnimIndex = entityActing.curAnimIndex;
            finalAnimSpeed = entityActing.finalAnimSpeed;
            curFrameIndex = entityActing.curFrameIndex;
            lastActFrameIndex = entityActing.lastActFrameIndex;
            isFinish = entityActing.isFinish;
            lastActingName = entityActing.lastActingName;
            curAnimationName = entityActing.curAnimationName;
        }

        public virtual void Overwrite(EntityActing other)
        {
            // Returns at once when OverwriteManager.HasOverwrite(this) is true. The template is
            // shared by reference, while the animation list is reused or created and filled
            // through the list's Overwrite, or set to null when the source's list is null.
            if (OverwriteManager.HasOverwrite(this)) return;
            this.m_ActingData = other.m_ActingData;
            if (other.animationArray == null)
            {
                this.animationArray = null;
            }
            else
            {
                if (this.animationArray == null) this.animationArray = new System.Collections.Generic.List<ActingAnimation>();
                this.animationArray.Overwrite(other.animationArray);
            }
            this.curAnimIndex = other.curAnimIndex;
            this.finalAnimSpeed = other.finalAnimSpeed;
            this.curFrameIndex = other.curFrameIndex;
            this.lastActFrameIndex = other.lastActFrameIndex;
            this.nextTargetFrameIndex = other.nextTargetFrameIndex;
            this.isFinish = other.isFinish;
            this.lastActingName = other.lastActingName;
            this.curAnimationName = other.curAnimationName;
            this.Overwrite_Custom(other);
        }
        public EntityActing() { }
    }
}
