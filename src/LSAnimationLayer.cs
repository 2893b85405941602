/*
 * Steps one animation layer's keyframe list forward in lockstep frames, producing an interpolated
 * current keyframe and notifying one registered callback whenever it is refreshed. The constructor
 * classifies the layer by its box name. Start must run before Update_Opt to check the list and
 * reset the cursor. Update_Opt then advances a forward-only cursor across keyframe pairs.
 * OverrideData and Overwrite copy state from another layer, and only OverrideData also copies the
 * interpolated keyframe.
 */
using GameData;
using GFramework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAnimationLayer : LSBase_Entity
    {
        public LSAnimationLayerData m_AnimLayerData;
        public LSAnimationLayer()
        {
        }
        public LSAnimationLayer(LSEntityWorld entityWorld, LSAnimationLayerData animLayerData) : base(entityWorld)
        {
            this.m_AnimLayerData = animLayerData;

            isBox = false;
            
            isHitBox = false;
            // Two named boxes are excluded from updating, and for them isBox and isHitBox stay
            // false.
            needUpdate = !(m_AnimLayerData.boxName == "PenZhuang_Box_01" || m_AnimLayerData.boxName == "PenZhuang_Box_02");

            if (needUpdate)
            {
                isHitBox = m_AnimLayerData.boxName == "hitbox";
                // The match ignores case and looks for a substring, so a layer named "hitbox" is
                // also a box and is interpolated with LerpForBox.
                isBox = m_AnimLayerData.boxName.ToLower().Contains("box");
            }

            
        }
        /// <summary>
        /// Returns the scratch keyframe that Update_Opt overwrites in place, not a copy.
        /// </summary>
        public KeyFrame curKf { get { return tempKf_opt; } }
        public string boxName { get { return m_AnimLayerData.boxName; } }


        public void Start()
        {
            if (m_AnimLayerData.frameList.Count == 0)
            {
                // An empty list would make list[0] throw in Update_Opt, so the missing data is
                // reported here instead.
                throw new System.Exception("frame layer data missed");
            }
            currentFrameIndex_opt = 0;
        }
        [DeepCopy.IgnoreSnapshot]
        private KeyFrame tempKf_opt = new KeyFrame();
        public int currentFrameIndex_opt = 0;

        [DeepCopy.IgnoreSnapshot]
        private Action<LSAnimationLayer> m_boxChangedCallback_opt;

        public bool needUpdate;
        public bool isBox;
        public bool isHitBox;
        [DeepCopy.IgnoreSnapshot]
        public LSBox lsBox;
        public void OverrideData(LSAnimationLayer data)
        {
            m_AnimLayerData = data.m_AnimLayerData;
            // Fields are copied into this layer's existing scratch keyframe rather than sharing
            // the other layer's instance.
            tempKf_opt.frameIndex = data.tempKf_opt.frameIndex;
            tempKf_opt._center = data.tempKf_opt._center;
            tempKf_opt.rotation = data.tempKf_opt.rotation;
            tempKf_opt._realScale = data.tempKf_opt._realScale;
            tempKf_opt._extents = data.tempKf_opt._extents;
            tempKf_opt._xAxis = data.tempKf_opt._xAxis;
            tempKf_opt._yAxis = data.tempKf_opt._yAxis;
            currentFrameIndex_opt = data.currentFrameIndex_opt;

            needUpdate = data.needUpdate;
            isBox = data.isBox;
            isHitBox = data.isHitBox;
        }
        /// <summary>
        ///  前后两针插值前缀 效率优化
        /// </summary>
        public void Update_Opt(int frameIndex)
        {
            if (!needUpdate)
                return;

            List<KeyFrame> list = m_AnimLayerData.frameList;
            KeyFrame t = list[currentFrameIndex_opt];
            // The cursor only moves forward: if the target frame is earlier than the current
            // keyframe, nothing is interpolated and no refresh fires.
            if (t.frameIndex <= frameIndex)
            {
                int count = list.Count;
                if (currentFrameIndex_opt < count - 1)
                {
                    // With keyframes at 0, 10 and 20 and frameIndex 15, the scan stops at i = 2,
                    // so the cursor settles on 1 and keyframes 10 and 20 are blended.
                    for (int i = currentFrameIndex_opt; i < count; ++i)
                    {
                        if (list[i].frameIndex > frameIndex || i == count - 1)
                        {
                            // Lands on the last keyframe at or before frameIndex. If no later
                            // keyframe exists, the index moves to the last pair.
                            currentFrameIndex_opt = (i - 1) < 0 ? 0 : i - 1;
                            break;
                        }
                    }
                    t = list[currentFrameIndex_opt];
                    KeyFrame t2 = list[currentFrameIndex_opt + 1];
                    if (isBox)
                        KeyFrame.LerpForBox(t, t2, frameIndex, ref tempKf_opt);
                    else
                        KeyFrame.LerpForPoint(t, t2, frameIndex, ref tempKf_opt);
                    FireBoxRefresh_opt();
                    // Once the last pair is in use and the next frame reaches the final keyframe,
                    // the cursor jumps onto it so later calls take the copy branch. For example,
                    // at frameIndex 19 with a last key at 20, the check 20 <= 20 holds.
                    if (currentFrameIndex_opt + 1 == count - 1 && t2.frameIndex <= frameIndex + 1)
                        currentFrameIndex_opt = count - 1;
                }
                else
                {
                    // Holding on the last keyframe, its values are copied without interpolation
                    // and the refresh still fires every update.
                    tempKf_opt = DataExtension.Copy(tempKf_opt, list[currentFrameIndex_opt]);
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                        game.DebugLogger.LogDebug(string.Format("2 -FireBoxRefresh_opt currentFrameIndex_opt:{0} tempKf_opt:{1} ", currentFrameIndex_opt, tempKf_opt.KeyFrameToString()), EntityWorld, GameLogModule.lockstep);
                    FireBoxRefresh_opt();
                }

            }
        }

        public void BoxRefreshCallback(Action<LSAnimationLayer> onBoxChange)
        {
            // Only one callback is kept, so a later registration replaces the earlier one.
            m_boxChangedCallback_opt = onBoxChange;
        }

        public void FireBoxRefresh_opt()
        {
            if (m_boxChangedCallback_opt != null)
            {
                m_boxChangedCallback_opt(this);
            }
        }
        public override void Overwrite(LSBase_Entity other)
        {
            // If HasOverwrite reports this entity as already handled, the method returns early and
            // the base and custom overwrites are skipped as well.
            if (HasOverwrite(this))
                return;
            if (other is LSAnimationLayer)
            {
                var _layer = other as LSAnimationLayer;
                // Unlike OverrideData, this copies only the data, cursor and flags, not the
                // interpolated keyframe.
                m_AnimLayerData = _layer.m_AnimLayerData;
                currentFrameIndex_opt = _layer.currentFrameIndex_opt;
                needUpdate = _layer.needUpdate;
                isBox = _layer.isBox;
                isHitBox = _layer.isHitBox;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
