/*
 * Tracks one named attack box through an action's frames and works out its shape for the current
 * frame. Update_opt walks the list of (frame, template box) pairs, keeping the keyframe at or
 * before the current frame and the one after it. LerpForBox blends those two into curKF, and the
 * registered callback is fired after each refresh. Start clears the cached keyframes so the next
 * update seeks from the first entry again. OverrideData and Overwrite copy one layer's whole
 * progress into another.
 */
using GameData;
using System;
using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>动作攻击框层</summary>
    [Snapshot]
    public class ActingAttackBoxLayer : LSBase_Entity
    {
        public ActingAttackBoxLayer()
        {
        }

        /// <summary>
        /// Set by BoxRefreshCallback; neither OverrideData nor Overwrite copies it, so each layer
        /// keeps its own listener.
        /// </summary>
        private System.Action<ActingAttackBoxLayer> m_boxChangedCallback_opt;
        /// <summary>
        /// Written in place by LerpForBox or ResetData and exposed through curKF; updates never
        /// replace the object, so holders of curKF see each refresh.
        /// </summary>
        private LSActingAttackBox curKeyFrame = new LSActingAttackBox();

        public LSActingAttackBox curKF { get { return curKeyFrame; } }

        /// <summary>
        /// Keyframes at or before the current frame (prev) and after it (next), with their frame
        /// keys in preIndex_opt and nextIndex_opt; both stay null until Update_opt finds a
        /// keyframe.
        /// </summary>
        private XplActTemplate.StructActTemplate.FrameData.ActingAttackBox prevKF_opt = null;
        private XplActTemplate.StructActTemplate.FrameData.ActingAttackBox nextKF_opt = null;

        /// <summary>
        /// Set once the last keyframe has been copied into curKF; from then on Update_opt returns
        /// at once until SetData clears it.
        /// </summary>
        private bool notHaveNextBoxData_opt = false;

        private List<System.Collections.Generic.KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>> frames;
        private string boxName;
        public string name { get { return this.boxName; } }

        private ushort preIndex_opt;
        private ushort nextIndex_opt;

        public bool isHitBox;

        public ActingAttackBoxLayer(string boxName, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>> listFrame)
        {
            this.boxName = boxName;
            // Only a box named exactly "hitbox" is flagged as a hit box.
            this.isHitBox = boxName == "hitbox";
            this.frames = listFrame;
        }

        /// <summary>
        /// Copies the current box field by field into this layer's own curKeyFrame, while frames
        /// and both template keyframes are shared by reference with data.
        /// </summary>
        public void OverrideData(ActingAttackBoxLayer data)
        {
            this.curKeyFrame.m_strBoxName = data.curKeyFrame.m_strBoxName;
            this.curKeyFrame.m_vecCenter = data.curKeyFrame.m_vecCenter;
            this.curKeyFrame.m_vecRotation = data.curKeyFrame.m_vecRotation;
            this.curKeyFrame.m_vecRealScale = data.curKeyFrame.m_vecRealScale;
            this.curKeyFrame.m_vecExtent = data.curKeyFrame.m_vecExtent;
            this.curKeyFrame.m_vecXAxis = data.curKeyFrame.m_vecXAxis;
            this.curKeyFrame.m_vecYAxis = data.curKeyFrame.m_vecYAxis;
            this.notHaveNextBoxData_opt = data.notHaveNextBoxData_opt;
            this.boxName = data.name;
            this.preIndex_opt = data.preIndex_opt;
            this.nextIndex_opt = data.nextIndex_opt;
            this.prevKF_opt = data.prevKF_opt;
            this.nextKF_opt = data.nextKF_opt;
            this.isHitBox = data.isHitBox;
            this.frames = data.frames;
        }

        /// <summary>
        /// Renames the layer and clears the finished flag but keeps the cached keyframes; Start
        /// must also be called to make the next update seek from the first entry.
        /// </summary>
        public void SetData(string boxName)
        {
            this.boxName = boxName;
            this.notHaveNextBoxData_opt = false;
            this.isHitBox = boxName == "hitbox";
        }

        public void Start()
        {
            prevKF_opt = null;
            nextKF_opt = null;
        }

        /// <summary>
        /// Returns the first entry in list order whose key is greater than frameIndex, with the key
        /// cast to ushort, or null with key 0 when there is none. For keys 0, 10, 20 and frameIndex
        /// 10 it returns the box at 20.
        /// </summary>
        private XplActTemplate.StructActTemplate.FrameData.ActingAttackBox GetNextActingAttackBox_opt(int frameIndex, out ushort nextFrameIndex)
        {
            XplActTemplate.StructActTemplate.FrameData.ActingAttackBox nextBox = null;
            nextFrameIndex = 0;
            // 当前的没有则查找下一个的
            for (int i = 0; i < frames.Count; i++)
            {
                System.Collections.Generic.KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox> attackBox = frames[i];
                if (attackBox.Key > frameIndex)
                {
                    nextFrameIndex = (ushort)attackBox.Key;
                    nextBox = attackBox.Value;
                    break;
                }
            }
            return nextBox;
        }

        /// <summary>根据目前的帧数，更新关键帧类</summary>
        public void Update_opt(int frameIndex)
        {
            //当前帧  上一个关键帧~后一个关键帧 插值
            if (notHaveNextBoxData_opt)
                return;
            //当前攻击盒没有关键帧数据
            if (prevKF_opt == null)
            {
                // Passing -1 picks the first entry in the list as the starting keyframe; with an
                // empty list it stays null and the update does nothing.
                prevKF_opt = GetNextActingAttackBox_opt(-1, out preIndex_opt);//获得预帧
            }

            //没有上一个关键帧类(对应的动作帧里没有攻击框)
            if (prevKF_opt != null && !(preIndex_opt > frameIndex))
            {
                // Nothing happens while the first keyframe still lies ahead of frameIndex. With
                // keys 0, 10, 20, frame 5 blends 0 to 10 at 5/10, frame 12 moves on and blends 10
                // to 20 at 2/10, and a later frame 25 finds no key after 20.
                if (nextKF_opt == null)
                {
                    nextKF_opt = GetNextActingAttackBox_opt(preIndex_opt, out nextIndex_opt);//获得下帧
                }
                // Moves at most one keyframe forward per call; a frame on the new key then blends
                // with delta 0 and takes that keyframe exactly.
                if (nextKF_opt != null && !(nextIndex_opt > frameIndex))
                {
                    prevKF_opt = nextKF_opt;
                    preIndex_opt = nextIndex_opt;
                    nextKF_opt = GetNextActingAttackBox_opt(preIndex_opt, out nextIndex_opt);//获得下帧
                }

                if (nextKF_opt != null)
                {
                    LerpForBox(prevKF_opt, preIndex_opt, nextKF_opt, nextIndex_opt, ref curKeyFrame, frameIndex);
                }
                else
                {
                    // Past the last keyframe the box becomes a plain copy of it, including the box
                    // name, which LerpForBox never sets; the flag then stops later updates.
                    curKeyFrame.ResetData(prevKF_opt);
                    notHaveNextBoxData_opt = true;
                }
                // Runs only after a computed refresh, not when the update returned early or the
                // first keyframe was not yet reached.
                FireBoxRefresh_opt();
            }

        }

        /// <summary>
        /// 盒子刷新的回调
        /// </summary>
        /// <param name="func_opt"></param>
        public void BoxRefreshCallback(Action<ActingAttackBoxLayer> func_opt)
        {
            // Replaces any earlier listener; null turns the notification off.
            m_boxChangedCallback_opt = func_opt;
        }

        protected void FireBoxRefresh_opt()
        {
            if (m_boxChangedCallback_opt != null)
            {
                m_boxChangedCallback_opt(this);
            }
        }

        /// <summary>
        /// Blends template boxes a and b, found at frames aIndex and bIndex, into kf: delta 0
        /// copies a, delta at or past total copies b, and anything between is interpolated with
        /// delta and total as arguments.
        /// </summary>
        protected static void LerpForBox(GameData.XplActTemplate.StructActTemplate.FrameData.ActingAttackBox a, ushort aIndex, GameData.XplActTemplate.StructActTemplate.FrameData.ActingAttackBox b, ushort bIndex, ref LSActingAttackBox kf, int frameIndex)
        {
            //计算a，b 到当前帧的
            int delta = frameIndex - aIndex;
            int total = bIndex - aIndex;

            if (delta == 0)
            {
                //当前帧就是上一关键帧
                kf.m_vecRotation = a.m_vecRotation;
                kf.m_vecCenter = a.m_vecCenter;
                kf.m_vecRealScale = a.m_vecRealScale;
                kf.m_vecExtent = a.m_vecExtent;
                kf.m_vecXAxis = a.m_vecXAxis;
                kf.m_vecYAxis = a.m_vecYAxis;
            }
            else if (delta >= total)
            {
                //当前帧就是下一关键帧
                kf.m_vecRotation = b.m_vecRotation;
                kf.m_vecCenter = b.m_vecCenter;
                kf.m_vecRealScale = b.m_vecRealScale;
                kf.m_vecExtent = b.m_vecExtent;
                kf.m_vecXAxis = b.m_vecXAxis;
                kf.m_vecYAxis = b.m_vecYAxis;
            }
            else
            {
                //线性插值计算出当前关键帧
                if (a.m_vecRotation != b.m_vecRotation)
                {
                    // The X and Y axes follow the rotation: they are blended only when the
                    // rotation differs, otherwise a's axes are kept.
                    kf.m_vecRotation = LSVector.Lerp(ref a.m_vecRotation, ref b.m_vecRotation, delta, total);
                    kf.m_vecXAxis = LSVector.Lerp(ref a.m_vecXAxis, ref b.m_vecXAxis, delta, total);
                    kf.m_vecYAxis = LSVector.Lerp(ref a.m_vecYAxis, ref b.m_vecYAxis, delta, total);
                }
                else
                {
                    kf.m_vecRotation = a.m_vecRotation;
                    kf.m_vecXAxis = a.m_vecXAxis;
                    kf.m_vecYAxis = a.m_vecYAxis;
                }
                kf.m_vecCenter = LSVector.Lerp(ref a.m_vecCenter, ref b.m_vecCenter, delta, total);
                if (a.m_vecRealScale != b.m_vecRealScale)
                {
                    kf.m_vecRealScale = LSVector.Lerp(ref a.m_vecRealScale, ref b.m_vecRealScale, delta, total);
                    // The extent is always half the blended real scale; when the scale does not
                    // change the keyframe's own scale and extent are used.
                    kf.m_vecExtent = kf.m_vecRealScale / 2L;
                }
                else
                {
                    kf.m_vecRealScale = a.m_vecRealScale;
                    kf.m_vecExtent = a.m_vecExtent;
                }
            }
        }

        /// <summary>
        /// Returns at once when LSBase.HasOverwrite(this) is true. curKeyFrame and frames are
        /// copied into this layer's own objects, created when missing and set to null when the
        /// source's are null, while the template keyframes are shared by reference; base.Overwrite
        /// runs even when other is not an ActingAttackBoxLayer.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is ActingAttackBoxLayer)
            {
                ActingAttackBoxLayer data = other as ActingAttackBoxLayer;
                if (data.curKeyFrame == null)
                {
                    this.curKeyFrame = null;
                }
                else
                {
                    if (this.curKeyFrame == null) this.curKeyFrame = new LSActingAttackBox();
                    this.curKeyFrame.Overwrite(data.curKeyFrame);
                }
                this.prevKF_opt = data.prevKF_opt;
                this.nextKF_opt = data.nextKF_opt;
                if (data.frames == null)
                {
                    this.frames = null;
                }
                else
                {
                    if (this.frames == null) this.frames = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>>();
                    this.frames.Overwrite(data.frames);
                }
                this.boxName = data.boxName;
                this.notHaveNextBoxData_opt = data.notHaveNextBoxData_opt;
                this.preIndex_opt = data.preIndex_opt;
                this.nextIndex_opt = data.nextIndex_opt;
                this.isHitBox = data.isHitBox;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
