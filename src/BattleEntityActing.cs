/*
 * Runs one entity's scripted acting in the lockstep battle. ResetData indexes an acting template's
 * frame entries and attack boxes. PlayActing rewinds the cursor and defers the rest of the start
 * to the next OnUpdate. OnUpdate turns a fixed-point clock into frame indices and replays every
 * newly reached frame through PlayActingFrame, which consumes the template's frame entries in
 * order and dispatches each set field to the entity's behavior, model, components, camera or
 * messengers. The cursor fields are shared with the clip-seek methods and the in-frame jump event,
 * and OverrideData and Overwrite copy them so a snapshot resumes mid-acting.
 */
using GameData;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Policy;
using GFramework;
using static GameData.XplActTemplate.StructActTemplate.FrameData;
using static GameData.XplActTemplate.StructActTemplate.FrameData.Event;

namespace BattleLogic
{
    /// <summary>
    /// 实体的影响效果表现
    /// 如果是播动画，可以叫动作表现。
    /// 如果是播HJXML，或者声音、截屏之类非动画类的，可以叫特效表现，但是特效里也有可能包含伤害判定
    /// </summary>
    public class BattleEntityActing : EntityActing
    {
        //属于哪个实体
        protected LSEntity Parent;
        // 属于哪个战斗
        protected LSGame game;

        // 当前动作状态
        public LSEntityStateType entityState;

        /// <summary>
        /// 每个frameIndex对应的碰撞盒数据，被打Actor监听自己添加
        /// </summary>
        public Dictionary<string, List<KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>>> dictAttackBoxFrame;


        /// <summary>
        /// 每个frameIndex对应的碰撞映射盒数据
        /// </summary>
        public Dictionary<int, XplActTemplate.StructActTemplate.FrameData.CatchTargetTransform> dictCatchTargetTransformFrame;

        // 动作停止时候是否播放颜色闪烁和alpha闪烁
        protected bool m_bStopAlphaTwinkleOnStateEnd = false;
        /// <summary>
        /// Set from a colour twinkle event's stop-on-state-end option and read by OnActingEnd,
        /// which stops the entity's colour twinkle only when it is true; OnActBegain clears it, and
        /// the alpha flag above, at every start.
        /// </summary>
        protected bool m_bStopColorTwinkleOnStateEnd = false;
        /// <summary>
        /// Set by PlayActing and cleared by StartPlayActing, which the next OnUpdate runs; while it
        /// is true the cursor has been rewound but the skill-delay recording and the speed reset in
        /// StartPlayActing have not happened yet.
        /// </summary>
        private bool isStartPlayActing = false;

        /// <summary>
        /// True once the frame cursor reaches the template's frame length; with a length of 30 it
        /// turns true at frame 30, the first index PlayActingFrame ignores.
        /// </summary>
        public bool bIsActingEnd
        {
            get
            {
                return curFrameIndex >= m_ActingData.m_nActingFrameLength;
            }
        }
        /// <summary>
        /// One layer per distinct attack box name, built by ResetData in the enumeration order of
        /// dictAttackBoxFrame; OverrideData pairs layers by position, so both actings must have
        /// been reset from the same template.
        /// </summary>
        private List<ActingAttackBoxLayer> attackBoxLayerList;
        /// <summary>
        /// Fixed-point scale: one frame of acting is 1000 units of currentAnimTime, and 1000 is
        /// also the value StartPlayActing gives finalAnimSpeed.
        /// </summary>
        public const int ANIM_TIME_SLICE = 1000;
        /// <summary>
        /// Acting clock in fixed-point units; OnUpdate takes the frame as currentAnimTime / 1000
        /// with integer division, so 2999 is still frame 2 and 3000 is frame 3.
        /// </summary>
        private int currentAnimTime = 0;
        /// <summary>
        /// Clock for timed loops; it advances with the main clock but is not reset when a looping
        /// acting wraps back to frame 0, so it measures the time spent across all loops since the
        /// start or the last seek.
        /// </summary>
        private int currentAnimTime_ForLoop = 0;
        /// <summary>
        /// Offset of the last applied frame entry; RefreshTransform moves the entity only by the
        /// difference from this value, so every restart of the cursor sets it back to zero.
        /// </summary>
        protected LSVector lastActFrameOffset = LSVector.Zero;
        /// <summary>
        /// Position in m_oFrameDatas of the last consumed entry, with -1 meaning none;
        /// PlayActingFrame reads the entry right after it.
        /// </summary>
        protected int LastFrameDataListIndex = 0;

        /// <summary>
        /// Leaves Parent and game unset, and most methods here dereference both, so an instance
        /// made this way needs them filled, for example by Overwrite, before it is updated or
        /// played.
        /// </summary>
        public BattleEntityActing()
            : base()
        {
        }

        /// <summary>
        /// Binds the acting to its owning entity and battle; the template itself comes later
        /// through ResetData.
        /// </summary>
        public BattleEntityActing(LSEntity entity, LSGame game)
        {
            this.game = game;
            Parent = entity;
            // Starting finished makes OnUpdate return at once until PlayActing or one of the clip
            // seeks clears isFinish.
            isFinish = true; // 初始状态处于结束状态
        }

        /// <summary>
        ///  要保证这里的赋值不要为空对象，不然又得靠写proto文件差量序列化补全
        /// </summary>
        public override void ResetData(XplActTemplate.StructActTemplate actingData, bool isRefresh = false)
        {
            // The entity's back-hit flag is cleared each time a new template is loaded into this
            // acting.
            Parent.Behavior.bBackBeHit = false;
            InitFrameData(actingData);
            // entityState comes from the template's state string through ParseEntityState, which
            // subclasses may override.
            entityState = ParseEntityState(actingData.m_strActState);

            //动作的碰撞
            if (this.dictAttackBoxFrame == null)
            {
                // The dictionaries are created once and cleared on later resets, so the same
                // instances are reused across templates.
                this.dictAttackBoxFrame = new Dictionary<string, List<KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>>>();
            }
            else
            {
                this.dictAttackBoxFrame.Clear();
            }

            if (this.dictCatchTargetTransformFrame == null)
            {
                this.dictCatchTargetTransformFrame = new Dictionary<int, XplActTemplate.StructActTemplate.FrameData.CatchTargetTransform>();
            }
            else
            {
                this.dictCatchTargetTransformFrame.Clear();
            }


            // Entries are walked in list order, so each box name's keyframe list keeps the order
            // of the template's entries.
            for (int i = 0; i < actingData.m_oFrameDatas.Count; i++)
            {
                int frameIndex = actingData.m_oFrameDatas[i].m_nFrameIndex;

                // Dictionary.Add throws on a repeated key, so two entries with the same frame
                // index that both carry a catch transform cannot be loaded.
                if (actingData.m_oFrameDatas[i].m_oCatchTargetTransform != null)
                    dictCatchTargetTransformFrame.Add(frameIndex, actingData.m_oFrameDatas[i].m_oCatchTargetTransform);

                // Every attack box in an entry is filed under its box name together with the
                // entry's frame index.
                if (actingData.m_oFrameDatas[i].m_oActingAttackBoxs != null)
                {
                    for (int j = 0; j < actingData.m_oFrameDatas[i].m_oActingAttackBoxs.Count; j++)
                    {
                        var actingAttackBox = actingData.m_oFrameDatas[i].m_oActingAttackBoxs[j];
                        AddAttackBoxFrameList(frameIndex, actingAttackBox);
                    }
                }
            }

            // Unlike the dictionaries, the layer list is a new list on every reset. Example: box A
            // at frames 2 and 6 and box B at frame 4 give two layers, A holding two keyframes and
            // B one.
            attackBoxLayerList = new List<ActingAttackBoxLayer>(dictAttackBoxFrame.Count);
            foreach (var item in dictAttackBoxFrame)
            {
                ActingAttackBoxLayer actingBoxLayer = new ActingAttackBoxLayer(item.Key, item.Value);
                actingBoxLayer.SetData(item.Key);
                attackBoxLayerList.Add(actingBoxLayer);
            }
        }
        /// <summary>
        /// Appends one (frame, box) pair to the list for the box's name, creating that list when
        /// the name is seen for the first time.
        /// </summary>
        private void AddAttackBoxFrameList(int frameIndex, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox actingAttackBox)
        {
            List<KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>> frameList = null;
            if (dictAttackBoxFrame.TryGetValue(actingAttackBox.m_strBoxName, out frameList))
            {
                frameList.Add(new KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>(frameIndex, actingAttackBox));
            }
            else
            {
                frameList = new List<KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>>();
                frameList.Add(new KeyValuePair<int, XplActTemplate.StructActTemplate.FrameData.ActingAttackBox>(frameIndex, actingAttackBox));
                dictAttackBoxFrame.Add(actingAttackBox.m_strBoxName, frameList);
            }
        }

        /// <summary>
        /// 解析错误返回-1
        /// </summary>
        /// <param name="strType"></param>
        /// <returns></returns>
        public virtual LSEntityStateType ParseEntityState(string strType)
        {
            // Null or empty gives -1, which lies outside the named states, as the summary says;
            // any other unknown string falls through to Idle at the end.
            if (string.IsNullOrEmpty(strType))
                return (LSEntityStateType)(-1);

            // Matching is exact and case-sensitive; several names map to one state, e.g. Show,
            // Tiaoxin_01 and Action all give SkillAction, and hit reactions use other spellings,
            // such as Back for BeBlow and Lay for BeBlowGround.
            if (strType.Equals("Idle"))
            {
                return LSEntityStateType.Idle;
            }
            else if (strType.Equals("Run"))
            {
                return LSEntityStateType.Run;
            }
            else if (strType.Equals("Walk"))
            {
                return LSEntityStateType.Walk;
            }
            else if (strType.Equals("Jump"))
            {
                return LSEntityStateType.Jump;
            }
            else if (strType.Equals("Swop"))
            {
                return LSEntityStateType.SwopSkill;
            }
            else if (strType.Equals("Show"))
            {
                return LSEntityStateType.SkillAction;
            }
            else if (strType.Equals("PickUp"))
            {
                return LSEntityStateType.PickUp;
            }
            else if (strType.Equals("Backlash"))
            {
                return LSEntityStateType.Backlash;
            }
            else if (strType.Equals("Fuhuo"))
            {
                return LSEntityStateType.Fuhuo;
            }
            else if (strType.Equals("Tiaoxin_01"))
            {
                return LSEntityStateType.SkillAction;
            }
            else if (strType.Equals("Throw"))
            {
                return LSEntityStateType.BeThrown;
            }
            else if (strType.Equals("Back"))
            {
                return LSEntityStateType.BeBlow;
            }
            else if (strType.Equals("BackSpecial"))
            {
                return LSEntityStateType.BeBlowForecastErr;
            }
            else if (strType.Equals("Lay"))
            {
                return LSEntityStateType.BeBlowGround;
            }
            else if (strType.Equals("SmashDown"))
            {
                return LSEntityStateType.SmashDown;
            }
            else if (strType.Equals("Attract"))
            {
                return LSEntityStateType.Attract;
            }
            else if (strType.Equals("WallBounce"))
            {
                return LSEntityStateType.BeBlowWallBounce;
            }
            else if (strType.Equals("GroundBounce"))
            {
                return LSEntityStateType.BeBlowGroungBounce;
            }
            else if (strType.Equals("Dizzy"))
            {
                return LSEntityStateType.Dizzy;
            }
            else if (strType.Equals("Backlash"))
            {
                return LSEntityStateType.Backlash;
            }
            else if (strType.Equals("ParrySuc"))
            {
                return LSEntityStateType.ParrySuc;
            }
            else if (strType.Equals("Action"))
            {
                return LSEntityStateType.SkillAction;
            }
            else if (strType.Equals("beHitActing"))
            {
                return LSEntityStateType.BeHitActing;
            }
            else
            {
                // A non-empty string that matches none of the names above is treated as Idle.
                return LSEntityStateType.Idle;
            }
        }
        /// <summary>
        /// Runs once per logic update: rebuilds curFrameIndex from the clock, replays each frame
        /// from lastActFrameIndex + 1 through curFrameIndex in order, then advances the clock by
        /// the model's speed, handles the end (wrap, timed loop or normal end), or applies a jump
        /// recorded by a MoveToFrame event. Several frames can be replayed in one call, so a speed
        /// above one frame per update still dispatches every frame's events.
        /// </summary>
        public override void OnUpdate()
        {
            //预测日志
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                // This log runs before the finished check, so a finished acting still logs its
                // name on every update while prediction logging is on.
                PredictLogManager.GetInstance().AddData(game, Parent,string.Format("act:{0}", this.ActingName));
            }
            // A finished acting does nothing more; isFinish is cleared by PlayActing,
            // StartPlayActing and the two clip seeks.
            if (isFinish)
            {
                return;
            }

            // Without any clip nothing is played, and the code below indexes animationArray.
            if (animationArray.Count == 0)
            {
                return;
            }

            // The base update runs before the deferred start and before any frame of this update
            // is computed.
            base.OnUpdate();

            // A PlayActing from an earlier call completes here, rewinding the cursor again and
            // setting finalAnimSpeed back to 1000 before the frame index is taken.
            if (isStartPlayActing)
            {
                StartPlayActing();
            }

            // Example: a clock of 4500 gives frame 4; with lastActFrameIndex 2 the loop below
            // replays frames 3 and 4.
            curFrameIndex = currentAnimTime / ANIM_TIME_SLICE;
            //预测日志
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent,string.Format("act:{0} curFrameIndex:{1} currentAnimTime:{2}", this.ActingName, curFrameIndex, currentAnimTime));
            }
            // 逐帧推进
            if (curFrameIndex != lastActFrameIndex)
            {
                // lastActFrameIndex moves after each replayed frame, so when the loop returns
                // early it still points at the last frame actually played.
                for (int index = lastActFrameIndex + 1; index <= curFrameIndex; index++)
                {
                    bool isNextAnimInFrame = false;
                    // isNextAnimInFrame stays false, so the inner check passes whenever this one
                    // does: when the next clip starts on this frame and the current clip does not
                    // run on into it, the update returns before playing the frame or advancing the
                    // clock. The acting then holds on the current clip's last frame until a seek
                    // such as PlayActingAnimBySymbolName moves the cursor.
                    if (animationArray.Count - 1 > curAnimIndex && animationArray[curAnimIndex + 1].startFrame == index && !animationArray[curAnimIndex].autoNext)
                    {
                        if (!isNextAnimInFrame)
                        {
                            //预测日志
                            if (PredictLogManager.GetInstance().PredictCommandLog)
                            {
                                PredictLogManager.GetInstance().AddData(game, Parent,string.Format("当前动画播放完毕,而且不自动播放时，停下等待"));
                            }
                            return;
                        }
                    }

                    // Template data for the frame is applied first, then the subclass hook runs
                    // for the same index.
                    PlayActingFrame(index);
                    OnDoFrame(index);

                    lastActFrameIndex = index;

                    // When this frame is the one just before the next clip's start, the current
                    // clip is reported ended and its clip-bound effects cleared; with the next
                    // clip starting at 20 this fires after frame 19.
                    if (animationArray.Count - 1 > curAnimIndex && animationArray[curAnimIndex + 1].startFrame - 1 == index)
                    {
                        Parent.Behavior.OnAnimationEnd(animationArray[curAnimIndex].animationId);
                        Parent.Model.ClearWhileAniEndEffect(animationArray[curAnimIndex].animationId);
                    }
                }
            }

            // nextTargetFrameIndex is -1 unless a MoveToFrame event played during this update
            // requested a jump.
            if (nextTargetFrameIndex == -1)
            {
                // Below the frame length the clock moves on; at or past it the acting either wraps
                // or ends.
                if (curFrameIndex < m_ActingData.m_nActingFrameLength) //没到帧尾
                {
                    // 1000 * speed / 1000 reduces to the model's FinalAnimSpeed in thousandths of
                    // a frame: speed 1000 moves one frame per update, 500 needs two updates per
                    // frame, and 1500 reaches frames 1, 3, 4, 6, alternating steps of one and two.
                    currentAnimTime += ANIM_TIME_SLICE * Parent.Model.FinalAnimSpeed / ANIM_TIME_SLICE;
                    //预测日志
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent,string.Format("currentAnimTime += {0} Parent.Model.FinalAnimSpeed:{1}", currentAnimTime, Parent.Model.FinalAnimSpeed));
                    }
                }
                else if (curFrameIndex >= m_ActingData.m_nActingFrameLength)
                {
                    //预测日志
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent,"curFrameIndex >= m_ActingData.m_nActingFrameLength");
                    }
                    // A looping acting rewinds every cursor field to its start values without
                    // calling OnActingNormalEnd and clears the current clip's effects; frame 0 is
                    // replayed on the next update, when the clock of 0 gives frame 0 again.
                    if (m_ActingData.m_bLoop)
                    {
                        curFrameIndex = 0;
                        lastActFrameIndex = -1;
                        nextTargetFrameIndex = -1;
                        LastFrameDataListIndex = -1;
                        currentAnimTime = 0;
                        lastActFrameOffset = LSVector.Zero;
                        Parent.Model.ClearWhileAniEndEffect(animationArray[curAnimIndex].animationId);
                    }
                    else
                    {
                        // A non-looping acting reports the clip end and clears its effects before
                        // OnActingNormalEnd marks it finished and notifies behavior and skill
                        // logic.
                        currentAnimTime = 0;
                        Parent.Model.ClearWhileAniEndEffect(animationArray[curAnimIndex].animationId);
                        Parent.Behavior.OnAnimationEnd(animationArray[curAnimIndex].animationId);
                        // 动画播放完了
                        OnActingNormalEnd();
                    }
                }
                // Timed loops end once the loop clock covers m_nLoopTime * LS_FRAME_RATE frames,
                // however many wraps that took; e.g. m_nLoopTime 2 ends after 2 * LS_FRAME_RATE
                // frames of loop time. A loop time of 0 or less keeps looping until something else
                // stops it.
                if (m_ActingData.m_bLoop && m_ActingData.m_nLoopTime > 0)
                {
                    currentAnimTime_ForLoop += ANIM_TIME_SLICE * Parent.Model.FinalAnimSpeed / ANIM_TIME_SLICE;
                    if (currentAnimTime_ForLoop / ANIM_TIME_SLICE >= m_ActingData.m_nLoopTime * LSDefine.LS_FRAME_RATE)
                    {
                        currentAnimTime = 0;
                        Parent.Model.ClearWhileAniEndEffect(animationArray[curAnimIndex].animationId);
                        Parent.Behavior.OnAnimationEnd(animationArray[curAnimIndex].animationId);
                        OnActingNormalEnd();
                    }
                }
            }
            else   // 需要跳转
            {
                // The jump sets lastActFrameIndex one before the target, so the next update's
                // replay starts exactly at the target frame.
                lastActFrameIndex = nextTargetFrameIndex - 1;
                // dataIndex ends one before the position of the first entry whose frame is the
                // target, so PlayActingFrame consumes that entry next; entries at frames 0, 5, 10
                // and target 10 give 1. With no entry at the target it ends at Count - 1 and no
                // later entry is read until the cursor is rewound.
                int dataIndex = -1;
                foreach (var item in m_ActingData.m_oFrameDatas)
                {
                    if (item.m_nFrameIndex == nextTargetFrameIndex)
                    {
                        break;
                    }
                    dataIndex++;
                }

                LastFrameDataListIndex = dataIndex;
                // The clock is placed at the target's start and not advanced in this update; the
                // next OnUpdate recomputes curFrameIndex as the target and plays it.
                currentAnimTime = nextTargetFrameIndex * ANIM_TIME_SLICE;
                nextTargetFrameIndex = -1;
            }
        }

        /// <summary>
        /// 播放一个动画 影响动作的属性
        /// </summary>
        /// <param name="animName"></param>
        public void PlayActingAnim(string animName)
        {
            // Seeks to the first clip whose animationId matches and plays on from its start frame.
            // Example: entries at frames 0, 4, 8 and a clip starting at 4 give lastActFrameIndex 3
            // and LastFrameDataListIndex 0, so the next update plays frame 4 with entry 1.
            for (int i = 0; i < animationArray.Count; i++)
            {
                if (animationArray[i].animationId == animName)
                {
                    curAnimationName = animName;
                    curFrameIndex = animationArray[i].startFrame;
                    lastActFrameIndex = curFrameIndex - 1;

                    for (int j = 0; j < m_ActingData.m_oFrameDatas.Count; j++)
                    {
                        // If no entry lies beyond the start frame, LastFrameDataListIndex keeps
                        // its previous value.
                        if (m_ActingData.m_oFrameDatas[j].m_nFrameIndex > lastActFrameIndex)
                        {
                            LastFrameDataListIndex = j - 1;
                            break;
                        }
                    }

                    // Both clocks are placed at the clip start, so normal time and loop time carry
                    // on from there.
                    currentAnimTime = curFrameIndex * ANIM_TIME_SLICE;
                    currentAnimTime_ForLoop = curFrameIndex * ANIM_TIME_SLICE;
                    curAnimIndex = GetFrameAnimationIndex(curFrameIndex);
                    isFinish = false;
                    // This seek also starts the clip on the behavior right away, with the current
                    // finalAnimSpeed and no acting name.
                    Parent.Behavior.PlayAnim(curAnimationName, finalAnimSpeed, true, "");

                    return;
                }
            }

            // A name with no clip only logs an error and leaves the cursor untouched.
            LSLog.LogError(m_ActingData.m_strActID+ " act not find anim " +animName);
        }

        /// <summary>
        /// Same seek as PlayActingAnim but matched on symbolName; it does not start the behavior
        /// animation itself, which happens only if the entry at the start frame carries animation
        /// data, and it reports whether a clip was found.
        /// </summary>
        public bool PlayActingAnimBySymbolName(string animName)
        {
            for (int i = 0; i < animationArray.Count; i++)
            {
                if (animationArray[i].symbolName == animName)
                {
                    // A start PlayActing left for the next update runs now, so it does not put the
                    // acting back to its first frame over the stage picked here.
                    if (isStartPlayActing)
                        StartPlayActing();
                    curAnimationName = animationArray[i].animationId;
                    curFrameIndex = animationArray[i].startFrame;
                    lastActFrameIndex = curFrameIndex - 1;

                    for (int j = 0; j < m_ActingData.m_oFrameDatas.Count; j++)
                    {
                        if (m_ActingData.m_oFrameDatas[j].m_nFrameIndex > lastActFrameIndex)
                        {
                            LastFrameDataListIndex = j - 1;
                            break;
                        }
                    }

                    currentAnimTime = curFrameIndex * ANIM_TIME_SLICE;
                    currentAnimTime_ForLoop = curFrameIndex * ANIM_TIME_SLICE;
                    curAnimIndex = GetFrameAnimationIndex(curFrameIndex);
                    isFinish = false;

                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Gives the animationId of the first clip with this symbol name, or null when none
        /// matches.
        /// </summary>
        public string GetActingAnimNameBySymbolName(string animName)
        {
            for (int i = 0; i < animationArray.Count; i++)
            {
                if (animationArray[i].symbolName == animName)
                {
                    return animationArray[i].animationId;
                }
            }
            return null;
        }

        /// <summary>
        /// Completes a PlayActing on the next update. It repeats the rewind, so any cursor change
        /// made since PlayActing is discarded, and it also records skill delay for the local player
        /// and sets finalAnimSpeed to 1000.
        /// </summary>
        private void StartPlayActing()
        {
            // Skill delay is recorded only for the local player and only when the game has an
            // input helper.
            if (Parent.IsLocalPlayer && game.lsGameInputHelper != null)
            {
                game.lsGameInputHelper.Record_SkillDelay(Parent);
            }
            isStartPlayActing = false;
            OnActBegain();
            curFrameIndex = 0;
            lastActFrameIndex = -1;
            nextTargetFrameIndex = -1;
            LastFrameDataListIndex = -1;
            currentAnimTime = 0;
            currentAnimTime_ForLoop = 0;
            isFinish = false;
            lastActFrameOffset = LSVector.Zero;
            // Frame entries carrying a frequency replace this speed later in the acting.
            finalAnimSpeed = ANIM_TIME_SLICE;

            // Every box layer restarts and receives the model's box refresh callback, as in
            // PlayActing.
            for (int i = 0; i < attackBoxLayerList.Count; i++)
            {
                attackBoxLayerList[i].Start();
                attackBoxLayerList[i].BoxRefreshCallback(Parent.Model.OnRefreshBoxTransformByActing_opt);
            }
            // A negative acting class leaves the entity's current skill class unchanged.
            if (m_ActingData.m_nActingClass >= 0)
            {
                Parent.Attribute.SkillClass = (eSkillClass)(m_ActingData.m_nActingClass);
            }
        }

        /// <summary>
        /// Starts the acting from frame 0. The rewind, box-layer restart and skill-class update
        /// happen now, and StartPlayActing repeats them on the next OnUpdate; with DoImmediately
        /// the skill logic and OnUpdate run inside this call, so frame 0 plays at once.
        /// </summary>
        public void PlayActing(bool DoImmediately = false)
        {
            //预测日志
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent,string.Format("播放表演:{0}", ActingName));
            }
            if(LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug(string.Format("播放表演:{0} \r\n {1}", ActingName, string.Empty), Parent.EntityWorld, GameLogModule.lockstep);
            }
            // This flag makes the next OnUpdate call StartPlayActing before it computes any frame.
            isStartPlayActing = true;
            // 动作开始
            OnActBegain();
            curFrameIndex = 0;
            lastActFrameIndex = -1;
            nextTargetFrameIndex = -1;
            LastFrameDataListIndex = -1;
            currentAnimTime = 0;
            currentAnimTime_ForLoop = 0;
            isFinish = false;
            lastActFrameOffset = LSVector.Zero;


            for (int i = 0; i < attackBoxLayerList.Count; i++)
            {
                attackBoxLayerList[i].Start();
                attackBoxLayerList[i].BoxRefreshCallback(Parent.Model.OnRefreshBoxTransformByActing_opt);
            }
            if (m_ActingData.m_nActingClass >= 0)
            {
                Parent.Attribute.SkillClass = (eSkillClass)(m_ActingData.m_nActingClass);
            }
            // Skill logic, when present, updates first; OnUpdate then completes the deferred start
            // and plays frame 0.
            if (DoImmediately)
            {
                if (Parent.SkillLogic != null)
                    Parent.SkillLogic.Update();
                OnUpdate();
            }
        }

        /// <summary>
        /// Start hook; the base resets the two twinkle stop flags, so an override that skips it
        /// keeps the previous acting's flags.
        /// </summary>
        protected virtual void OnActBegain()
        {
            m_bStopAlphaTwinkleOnStateEnd = false;
            m_bStopColorTwinkleOnStateEnd = false;
        }

        /// <summary>
        /// Per-frame hook for subclasses, called for each replayed frame right after
        /// PlayActingFrame; empty here.
        /// </summary>
        protected virtual void OnDoFrame(int frameIndex)
        {
        }


        /// <summary>
        /// Progress through the current clip as frames elapsed since its start over its length, the
        /// length ending at the next clip's start or at FrameArrayLength for the last clip.
        /// Example: clip at 10, next clip at 30, frame 15 gives 5 / 20 = 0.25. Float division does
        /// not throw, so a zero-length clip gives NaN or infinity.
        /// </summary>
        public float GetAnimationNormallizeTime()
        {
            int endIndex = 0;
            if (animationArray.Count == curAnimIndex + 1)
            {
                endIndex = FrameArrayLength;
            }
            else
            {
                endIndex = animationArray[curAnimIndex + 1].startFrame;
            }

            int skill_OriAni_Frame_Length = curFrameIndex - animationArray[curAnimIndex].startFrame;
            int skill_OriAni_Anim_Length = endIndex - animationArray[curAnimIndex].startFrame;

            return (float)skill_OriAni_Frame_Length / (float)skill_OriAni_Anim_Length;
        }

        /// <summary>
        /// Applies frame-entry root motion as a delta: the change from the previous entry's offset
        /// is mirrored on x and added to ActingOffset. Example: previous (10,0,0) and new (25,5,0)
        /// add (-15,5,0), set InAir because y is positive, and set InActingOffset because the new
        /// offset is not zero.
        /// </summary>
        protected void RefreshTransform(LSVector vecOffset, LSVector lastOffset)
        {
            LSVector _vecOffset = vecOffset - lastOffset;

            _vecOffset.x = -_vecOffset.x;

            Parent.Transform.ActingOffset = Parent.Transform.ActingOffset + _vecOffset;

            // This method only ever sets InAir; an entry with y at or below zero leaves it as it
            // was.
            if (vecOffset.y > 0)
            {
                Parent.Transform.InAir = true;
            }

            // InActingOffset follows the absolute offset of the entry, not the delta, so an entry
            // back at zero marks the entity as no longer offset.
            if (vecOffset == LSVector.Zero)
            {
                Parent.Transform.InActingOffset = false;
            }
            else
            {
                Parent.Transform.InActingOffset = true;
            }
        }

        /// <summary>
        /// Applies one frame index: consumes at most one entry, the one after
        /// LastFrameDataListIndex if its frame has been reached, steps the attack boxes, then
        /// dispatches every event the entry carries in a fixed order.
        /// </summary>
        public void PlayActingFrame(int index)
        {
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug(string.Format("BattleEntityActing.PlayActingFrame m_ActingData :{0}({1}) frame:{2}({3})", m_ActingData.m_strActID, m_ActingData.m_strActDesc, index, Parent.BuddyID),
                    Parent.EntityWorld, GameLogModule.lockstep);
            }
            // Indices at or past the frame length do nothing, not even attack box updates.
            if (m_ActingData.m_nActingFrameLength <= index) // 容错
            {
                // 帧数异常
            }
            else
            {
                XplActTemplate.StructActTemplate.FrameData frameData = null;
                // An entry applies on the first frame at or after its index; two entries with the
                // same frame index apply on consecutive frames, since each call takes only one.
                if (m_ActingData.m_oFrameDatas.Count > LastFrameDataListIndex + 1)// 容错
                {
                    if (m_ActingData.m_oFrameDatas[LastFrameDataListIndex + 1].m_nFrameIndex <= index)
                    {
                        LastFrameDataListIndex++;
                        frameData = m_ActingData.m_oFrameDatas[LastFrameDataListIndex];
                    }
                }
                // 碰撞盒处理
                if (GameData.OptimizationSwitch.cpu_caculate)
                {
                    // Box layers step on every valid frame, whether or not an entry was consumed,
                    // and only while the optimisation switch is on.
                    for (int i = 0; i < attackBoxLayerList.Count; i++)
                    {
                        attackBoxLayerList[i].Update_opt(index);
                    }
                }

                // Without a newly consumed entry this frame has no events to dispatch.
                if (frameData == null)
                    return;

                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("BattleEntityActing.PlayActingFrame frameData m_nFrameIndex:{0} m_vecOffset:{1} ({2})", frameData.m_nFrameIndex, frameData.m_vecOffset, Parent.BuddyID),
                        Parent.EntityWorld, GameLogModule.lockstep);
                }

                // 刷新transform数据
                if (LastFrameDataListIndex >= 0) // 首帧动作偏移不进行计算
                    RefreshTransform(frameData.m_vecOffset, lastActFrameOffset);
                // Stored after every entry, so the next entry's delta is measured from this one.
                lastActFrameOffset = frameData.m_vecOffset;

                if (frameData.m_oAnimationData != null)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("BattleEntityActing.PlayActingFrame frameData m_oAnimationData.m_strAnimationId:{0} ({1})", frameData.m_oAnimationData.m_strAnimationId, Parent.BuddyID),
                            Parent.EntityWorld, GameLogModule.lockstep);
                    }
                    // The clip index is recomputed from this frame before the behavior animation
                    // starts, so the clip-end checks in OnUpdate and GetAnimationNormallizeTime
                    // follow the new clip.
                    curAnimIndex = GetFrameAnimationIndex(index);
                    Parent.Behavior.PlayAnim(frameData.m_oAnimationData.m_strAnimationId, finalAnimSpeed, true, ActingName);
                    curAnimationName = frameData.m_oAnimationData.m_strAnimationId;
                }
                if (frameData.m_oActFrequency != null)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("BattleEntityActing.PlayActingFrame frameData m_oActFrequency.m_nFrequency:{0} ({1})", frameData.m_oActFrequency.m_nFrequency, Parent.BuddyID),
                            Parent.EntityWorld, GameLogModule.lockstep);
                    }
                    // The entry's frequency becomes finalAnimSpeed, used by later PlayAnim calls
                    // here, and is also handed to the model through ModifyAnimSpeed.
                    finalAnimSpeed = frameData.m_oActFrequency.m_nFrequency;
                    Parent.Model.ModifyAnimSpeed(1, frameData.m_oActFrequency.m_nFrequency);
                }

                if (frameData.m_oActSounds != null)
                {
                    PlayAudio(frameData.m_oActSounds);
                }

                if (frameData.m_oCommonVoice != null)
                {
                    PlayAudioCommon(frameData.m_oCommonVoice);
                }

                if (frameData.m_oActEffects != null && frameData.m_oActEffects.Count > 0)
                {
                    // Effects are activated with the clip name current after this entry's
                    // animation change above.
                    PlayActiveEffect(frameData.m_oActEffects, curAnimationName);
                }


                // 表演时全屏覆盖一个黑幕
                if (frameData.m_oActingDarkScreen != null)
                {
                    // Events follow in a fixed order, so within one entry visual effects are set
                    // up before movement, attack windows and catch events.
                    PlayDarkScreen(frameData.m_oActingDarkScreen);
                }
                // 播放一个闪烁(颜色Mask)
                if (frameData.m_oTwinkleData != null)
                {
                    PlayTwinkleData(frameData.m_oTwinkleData);
                }
                // 播放一个闪烁(透明度mask)
                if (frameData.m_oTwinkleDataAlpha != null)
                {
                    PlayAlphaTwinkleData(frameData.m_oTwinkleDataAlpha);
                }

                //屏幕扩散效果
                if (frameData.m_oSplashScreenDatas != null && frameData.m_oSplashScreenDatas.Count > 0)
                {
                    PlaySplashScreen(frameData.m_oSplashScreenDatas);
                }

                if (frameData.m_oSteadyData != null)
                {
                    PlaySteadyData(frameData.m_oSteadyData);
                }

                if (frameData.m_oEndSteadyData != null)
                {
                    PlayEndSteadyData(frameData.m_oEndSteadyData);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oGodData != null)
                {
                    PlayGodData(frameData.m_oEvent.m_oGodData);
                }

                // Flash and fast move are exclusive per entry: a fast move is ignored when the
                // same entry also has a flash.
                if (frameData.m_oFlashParamData != null)
                {
                    PlayFlash(frameData.m_oFlashParamData);
                }
                else if (frameData.m_oFastMoveParamData != null)
                {
                    PlayFastMove(frameData.m_oFastMoveParamData);
                }

                if (frameData.m_oActingScaleChange != null)
                {
                    // The scale change spreads down to the entity's message receivers.
                    Parent.ProcessMsg(ProcessID.ScaleChange, frameData.m_oActingScaleChange, MsgDispatchDir.SpreadDown);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oInvisibleData != null)
                {
                    PlayInvisible(frameData.m_oEvent.m_oInvisibleData);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oSkillWordsData != null)
                {
                    ShowWorldKey(frameData.m_oEvent.m_oSkillWordsData);
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oSkillWarningWords != null)
                {
                    ShowSkillWarningTips(frameData.m_oEvent.m_oSkillWarningWords);
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oAddCopyTime != null)
                {
                    game.MatchFightTimer.Addm_MaxFightTime(frameData.m_oEvent.m_oAddCopyTime.m_nAddTime);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oDirControlInput != null)
                {
                    OnDirControlInput(frameData.m_oEvent.m_oDirControlInput);
                }

                // Camera shake is skipped under prediction control, and a shake flagged as local
                // runs only for the local player.
                if (frameData.m_oActCameraShake != null)
                {
                    if (Parent.IsInPredictControl())
                    {

                    }
                    else
                    {
                        //只对当前玩家起作用（如果那个玩家看不到技能的话，就不起作用）
                        if (!(frameData.m_oActCameraShake.m_bIsLocal && Parent.IsLocalPlayer == false))
                            PlayCameraShake(frameData.m_oActCameraShake);
                    }
                }

                if (frameData.m_oDischargeMissile != null)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("BattleEntityActing.PlayActingFrame frameData m_oDischargeMissile m_nMissileIndex:{0}({1})", frameData.m_oDischargeMissile.m_nMissileIndex, Parent.BuddyID),
                            Parent.EntityWorld, GameLogModule.lockstep);
                    }
                    // The behavior discharges the missile at the entry's missile index.
                    Parent.Behavior.DischargeMissile(frameData.m_oDischargeMissile.m_nMissileIndex);
                }
                if (frameData.m_oActingGhostingParam != null)
                {
                    PlayGhosting(frameData.m_oActingGhostingParam);
                }
                if (frameData.m_oGhostImage != null)
                {
                    PlayGhostingImage(frameData.m_oGhostImage);
                }
                if (frameData.m_oColorShift != null)
                {
                    PlayColorShift(frameData.m_oColorShift);
                }
                if (frameData.m_oScreenBlackWhiteFlash != null )
                {
                    PlayScreenBlackWhite(frameData.m_oScreenBlackWhiteFlash);
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oActingSummon != null)
                {
                    // Summoning reads the entity's current skill, not the event data.
                    SummonEntity();
                }

                if (frameData.m_oActingSlowdown != null)
                {
                    PlayActingSlowdown(frameData.m_oActingSlowdown);
                }

                if (frameData.m_oChangeSkins != null && frameData.m_oChangeSkins.Count > 0)
                {
                    PlayChangeSkin(frameData.m_oChangeSkins);
                }

                if (frameData.m_oActSkillClass != null && frameData.m_oActSkillClass != null)
                {
                    // The entry's skill-class flag sets whether the entity is inside an attack
                    // frame span.
                    OnActAttackClass(frameData.m_oActSkillClass);
                }

                // Attack begin and end open and close the collision damage window; if one entry
                // carries both, begin runs first, so the window ends closed.
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oAttackBeginData != null)
                {
                    AttackBegin(frameData.m_oEvent.m_oAttackBeginData);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oAttackEnd != null)
                {
                    AttackEnd();
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oReviveSkill != null)
                {
                    // 复活业务
                    ReviveEntity();
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oActingShock != null)
                {
                    Shock();
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oWaitNextAct != null)
                {
                    // Wait-next-act events go to the skill ability data that tracks waiting for a
                    // follow-up acting.
                    Parent.GetSkillAbilityData<AbilityData_WaitNextAct>().OnWaitNextAct(frameData.m_oEvent.m_oWaitNextAct);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oWaitNextActEnd != null)
                {
                    Parent.GetSkillAbilityData<AbilityData_WaitNextAct>().OnWaitNextActEnd();
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oWaitNextActCutActing != null)
                {
                    // Sets CutAction on the skill logic component; nothing in this class clears
                    // it.
                    Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent).CutAction = true;
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oCatchBegin != null)
                {
                    // Catch begin runs the catch behavior data when present and always spreads the
                    // message down; the catch events below use that behavior data without checking
                    // for null.
                    BehaviorData_Catch catchAbility = Parent.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataType.Catch);
                    if (catchAbility != null)
                        catchAbility.OnCatchBegin(frameData.m_oEvent.m_oCatchBegin);

                    Parent.ProcessMsg(ProcessID.CatchBegin, frameData.m_oEvent.m_oCatchBegin, MsgDispatchDir.SpreadDown);

                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oCatchTargetTriggerActing != null)
                {
                    BehaviorData_Catch catchAbility = Parent.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataType.Catch);
                    catchAbility.OnTargetTriggerActing(frameData.m_oEvent.m_oCatchTargetTriggerActing.m_strActingId);

                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oCatchRelease != null)
                {
                    // Catch release carries no data and only spreads the message down.
                    Parent.ProcessMsg(ProcessID.CatchRelease, MsgDispatchDir.SpreadDown);
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oCanCatchOver != null)
                {
                    Parent.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataType.Catch).IsCanCatch = false;
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oActingDamageTargetOnly != null)
                {
                    // The start flag of the target-only damage event is spread down as the message
                    // payload.
                    Parent.ProcessMsg(ProcessID.ActingDamageTargetOnly, frameData.m_oEvent.m_oActingDamageTargetOnly.m_bIsStart, MsgDispatchDir.SpreadDown);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oActingBuff != null)
                {
                    // Buff and aura events build the same add context and differ only in the
                    // buff-system call.
                    ActingTriggerBuff(frameData.m_oEvent.m_oActingBuff);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oActingAura != null)
                {
                    ActingTriggerAura(frameData.m_oEvent.m_oActingAura);
                }

                if (frameData.m_oActingOutScreenEff != null)
                {
                   Parent.Behavior.PlayOutScreenEff(frameData.m_oActingOutScreenEff);
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oAckFree != null)
                {
                    // Attack-free marks the skill logic component, allows pre-skill use and flags
                    // the current child state of the main state machine.
                    var logicComp = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                    logicComp.IsAckFree = true;
                    logicComp.AttackFreeType = frameData.m_oEvent.m_oAckFree.m_emAckFreeEnum;
                    logicComp.IsUsePreskill = true;
                    Parent.Behavior.StateMain.GetCurrentChildState()._m_bAckFree = true;
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oRunFree != null)
                {
                    // Run-free sets the matching flags on the skill logic component and the
                    // current child state.
                    var logicComp = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                    logicComp.IsRunFree = true;
                    Parent.Behavior.StateMain.GetCurrentChildState()._m_bRunFree = true;
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oChangeSkillBySortData != null)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                        game.DebugLogger.LogDebug(string.Format("[{0}][{1}] Act Event ChangeSkillBySortData:{2}", Parent.EntityWorld.GetFrameIndex(), Parent.EntityWorld.Tag, index),   Parent.EntityWorld, GameLogModule.lockstep);
                    // The sort-data skill change is handed down as a message; the debug line logs
                    // world frame, world tag and acting frame.
                    Parent.ProcessMsg(ProcessID.ChangeSkillBySortData, frameData.m_oEvent.m_oChangeSkillBySortData, MsgDispatchDir.SpreadDown);
                }

                if (frameData.m_oWarningEffect != null)
                {
                    Parent.GetSkillAbilityData<AbilityData_WarningEffect>().ShowWarningEffect(frameData.m_oWarningEffect);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oUniteSkillData != null)
                {
                    // Sets whether the skill logic component is in a united skill, from the
                    // event's catch flag.
                    Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent).IsUnited = frameData.m_oEvent.m_oUniteSkillData.m_bUniteSkillCatch;
                }

                if(frameData.m_oActingKeepSlowdown != null)
                {
                    // Keep-slowdown is sent to the main state machine, not to the entity.
                    Parent.Behavior.StateMain.ProcessMsg(ProcessID.KeepSlowdown, MsgDispatchDir.SpreadDown);
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oActingKillSelf != null)
                {
                    // The entity dies with the skill-death type while the rest of this entry is
                    // still being dispatched.
                    Parent.Behavior.DoDead(DeadType.SkillDead);
                }

                // Camera controls run only for the local player outside prediction control; each
                // is broadcast in list order, then the render ability is marked as controlling the
                // camera.
                if (frameData.m_oActingCameraControls != null && frameData.m_oActingCameraControls.Count > 0)
                {
                    if (Parent.IsInPredictControl())
                    {

                    }
                    else
                    {
                        if (Parent.IsLocalPlayer && frameData.m_oActingCameraControls != null)
                        {
                            for (int i = 0; i < frameData.m_oActingCameraControls.Count; i++)
                            {
                                game.GameMessenger.Broadcast(DgMsgID.BEHAVE_CAMERA_CONTROL, frameData.m_oActingCameraControls[i], Parent);
                            }

                            Parent.GetSkillAbilityData<LSSkillAbility_Render>().IsControlCameraNew = true;
                        }
                    }
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oUseCutGroundShader != null)
                {
                    if (Parent.IsInPredictControl())
                    {

                    }
                    else
                    {
                        // Outside prediction control the ground shader flag is stored on the
                        // render ability and applied to the avatar's weapon.
                        Parent.GetSkillAbilityData<LSSkillAbility_Render>().IsUseCurGroundShader = frameData.m_oEvent.m_oUseCutGroundShader.m_bIsUse;
                        Parent.Avatar.ChangeGroundWeaponShader(frameData.m_oEvent.m_oUseCutGroundShader.m_bIsUse);
                    }
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oChangeFaceDir != null)
                {
                    // Each face-direction event flips facing, so two such entries cancel each
                    // other.
                    Parent.Transform.FaceRight = !Parent.Transform.FaceRight;
                }
                
                if(frameData.m_oEvent != null && frameData.m_oEvent.m_oSprintToTarget != null)
                {
                    // The sprint target data is stored and IsToStart raised; the ability data
                    // picks the sprint up from there.
                    Parent.GetSkillAbilityData<AbilityData_SprintToTarget>().sprintToTarget = frameData.m_oEvent.m_oSprintToTarget;
                    Parent.GetSkillAbilityData<AbilityData_SprintToTarget>().IsToStart = true;
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oSendEventToMissile != null)
                {
                    // Missile events go to the launcher only when the entity has one.
                    if (Parent.MissileLauncher != null)
                        Parent.MissileLauncher.OnSkillSendEventToMissile(frameData.m_oEvent.m_oSendEventToMissile);
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oKeepSprintToTarget != null)
                {
                    // Keep-sprint data goes to the track-target ability data.
                    Parent.GetSkillAbilityData<AbilityData_TrackTarget>().SetData(frameData.m_oEvent.m_oKeepSprintToTarget);
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oPerfectDodgeBegin != null)
                {
                    // Perfect dodge begin and end are forwarded to the perfect-dodge ability data.
                    Parent.GetSkillAbilityData<AbilityData_PerfectDodge>().PerfectDodgeBegin(frameData.m_oEvent.m_oPerfectDodgeBegin);
                }

                if(frameData.m_oEvent != null && frameData.m_oEvent.m_oPerfectDodgeEnd != null)
                {
                    Parent.GetSkillAbilityData<AbilityData_PerfectDodge>().PerfectDodgeEnd();
                }

                if(frameData.m_oEvent != null && frameData.m_oEvent.m_oStartTimeLine != null)
                {
                    if(Parent.IsLocalPlayer)
                    {
                        if (Parent.EntityWorld.IsMainWorld())
                        {
                            // The timeline starts only for the local player in the main world, and
                            // only when GetSpeedFactors(5) returns 1000, the ANIM_TIME_SLICE
                            // value.
                            if (Parent.Model.GetSpeedFactors(5) == ANIM_TIME_SLICE)
                            {
                                Parent.EntityWorld.game.Visual_EntityWorld.SkillTimeLineManager.PlayTimeLine(frameData.m_oEvent.m_oStartTimeLine.m_strTimeLineAssetId);
                            }
                        }
                    }
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oTimeLineShowMainCamera != null)
                {
                    // Show-main-camera broadcasts only for the local player in the visual world.
                    if (Parent.IsLocalPlayer && Parent.EntityWorld.IsVisualWorld())
                    {
                        //让显示主相机渲染一帧主角，变本表现世界的desirecamera拍摄当前timeline
                        Global.Messenger.Broadcast<bool>(DgMsgID.BEHAVE_CAMERA_CONTROL_SHOWMAINCAMERAONNEXTFRAME, true);
                    }
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oEndTimeLine != null)
                {
                    if (Parent.IsLocalPlayer)
                    {
                        // The timeline stops only for the local player in the main world; no speed
                        // check applies on stopping.
                        if (Parent.EntityWorld.IsMainWorld())
                        {
                            Parent.EntityWorld.game.Visual_EntityWorld.SkillTimeLineManager.StopTimeLine();
                        }
                    }
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oAdsorbForce != null)
                {
                    // The adsorb component gets the event data before Start is called on it.
                    Parent.GetComponent<LSAdsorbComp>().InitData(frameData.m_oEvent.m_oAdsorbForce);
                    Parent.GetComponent<LSAdsorbComp>().Start();
                }
                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oForbidEscape != null)
                {
                    // The forbid-escape flag follows the event's start flag, and turning it off
                    // also notifies the behavior that the target forbid has finished.
                    Parent.LsSkill.SkillLogicComponent.AttackForbidEscape = frameData.m_oEvent.m_oForbidEscape.m_bIsStart;
                    if(!Parent.LsSkill.SkillLogicComponent.AttackForbidEscape)
                        Parent.Behavior.OnFinishTargetForbid();
                    
                }

                if (frameData.m_oEvent != null && frameData.m_oEvent.m_oMoveToFrame != null)
                {
                    // MoveToFrame only records the jump, and OnUpdate applies it after the replay
                    // loop. A target equal to this frame, or at or past the frame length, is
                    // ignored: with length 60, at frame 40 a target of 10 sends the next update to
                    // frame 10, and a target of 60 is dropped.
                    if (frameData.m_oEvent.m_oMoveToFrame.m_nTargetFrame != index && frameData.m_oEvent.m_oMoveToFrame.m_nTargetFrame < m_ActingData.m_nActingFrameLength)
                    {
                        nextTargetFrameIndex = frameData.m_oEvent.m_oMoveToFrame.m_nTargetFrame;
                    }
                }
            }
        }

        /// <summary>
        /// Sound is skipped under prediction control or when the entity has no audio; type 0 plays
        /// as action audio, type 1 as voice, and any other type is ignored.
        /// </summary>
        public virtual void PlayAudio(List<XplCommon.ActSound> audios)
        {
            if (Parent.IsInPredictControl())
                return;

            if (Parent.Audio == null)
                return;

            if (audios != null)
            {
                for (int i = 0; i < audios.Count; i++)
                {
                    if (audios[i].m_nSoundType == 0)
                    {
                        Parent.Audio.PlayActionAudio(audios[i].m_strSoundID);
                    }
                    else if (audios[i].m_nSoundType == 1)
                    {
                        Parent.Audio.PlayVoiceAudio(audios[i].m_strSoundID);
                    }
                }
            }
        }

        /// <summary>
        /// The common voice id is resolved through the audio data table together with the entity's
        /// template id, then played as voice; prediction control skips it.
        /// </summary>
        public virtual void PlayAudioCommon(XplActTemplate.StructActTemplate.FrameData.CommonVoice audioCommon)
        {
            if (Parent.IsInPredictControl())
                return;

            if (audioCommon != null)
            {
                string soundId = DataLayer.Instance.audioData.GetCommonSkillVoice(Parent.TemplateID, audioCommon.m_nCommonVoiceID);
                Parent.Audio.PlayVoiceAudio(soundId);
            }
        }

        /// <summary>
        /// A buff ID of 0 means no buff. The context names the entity as trigger, starts at the
        /// world's current frame and zeroes damage and overlay values; without a buff system
        /// nothing is added.
        /// </summary>
        protected void ActingTriggerBuff(XplActTemplate.StructActTemplate.FrameData.Event.ActingBuff actingBuff)
        {
            if (actingBuff.m_nBuffID != 0)
            {
                GameData.SBuffAddContext context = GameData.SBuffAddContext.New();
                context.nBuffID = actingBuff.m_nBuffID;
                context.nStartFrame = Parent.EntityWorld.GetFrameIndex();
                context.eTypeUse = eUseType.eUseType_TriggerBuff;
                context.addPath = new List<eSrcPath>();
                context.addPath.Add(eSrcPath.analyseFromDirect);
                context.triggerNetID = Parent.BuddyID;
                context.nBufferDamage = 0;
                context.nOrgAllDamage = 0;
                context.defaultOverlayCount = 0;
                if (Parent.BuffSystem != null)
                    Parent.BuffSystem.AddBuff(context);
            }
        }

        /// <summary>
        /// Builds the same context as ActingTriggerBuff and passes it to DoAddAura instead of
        /// AddBuff.
        /// </summary>
        protected void ActingTriggerAura(XplActTemplate.StructActTemplate.FrameData.Event.ActingAura actingAura)
        {
            if (actingAura.m_nAuraID != 0)
            {
                GameData.SBuffAddContext context = GameData.SBuffAddContext.New();
                context.nBuffID = actingAura.m_nAuraID;
                context.nStartFrame = Parent.EntityWorld.GetFrameIndex();
                context.eTypeUse = eUseType.eUseType_TriggerBuff;
                context.addPath = new List<eSrcPath>();
                context.addPath.Add(eSrcPath.analyseFromDirect);
                context.triggerNetID = Parent.BuddyID;
                context.nBufferDamage = 0;
                context.nOrgAllDamage = 0;
                context.defaultOverlayCount = 0;
                if (Parent.BuffSystem != null)
                    Parent.BuffSystem.DoAddAura(context);
            }
        }


        protected void ReviveEntity()
        {
            // Revival is delegated entirely to the behavior.
            Parent.Behavior.ReviveEntity();
        }

        /// <summary>
        /// The shock area is the first extra-data value of the entity's current skill; missing
        /// extra data or a value of 0 means no shock.
        /// </summary>
        private void Shock()
        {
            var comp = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);

            if (comp.skillInfo.m_arrExtraData != null && comp.skillInfo.m_arrExtraData.Count > 0)
            {
                int shockArea = comp.skillInfo.m_arrExtraData[0];
                if (shockArea != 0)
                {
                    Parent.Behavior.DoShockAround(shockArea);
                }
            }
        }

        /// <summary>
        /// Summons through the current skill's commander id; nothing happens without LsSkill, the
        /// skill, a summon component, or with a commander id of 0 or less.
        /// </summary>
        protected void SummonEntity()
        {
            if (Parent.LsSkill != null)
            {
                LSBaseSkill skill = Parent.LsSkill.GetSkill((int)Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent).skillInfo.m_nSkillID);
                if (skill != null && Parent.SummonComp != null)
                {
                    if (skill.GetCommanderId() > 0)
                    {
                        Parent.SummonComp.Summon(skill.GetCommanderId());
                    }
                }
            }
        }

        protected void OnActAttackClass(XplActTemplate.StructActTemplate.FrameData.ActSkillClass actSkillClass)
        {
            // The entry's begin flag is stored as the entity's attack-frame marker.
            Parent.BehaviorData.AttackFrameBegin = actSkillClass.m_bBegin;
        }

        /// <summary>
        /// Closes the attack window: the slowdown count returns to zero, the entity's collision is
        /// turned off and its hurt list is cleared.
        /// </summary>
        protected void AttackEnd()
        {
            //技能阶段执行完后，将技能阶段的减速次数清零
            if (Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.SlowDown) != null)
                Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.SlowDown).nSlowDownCount = 0;
            Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, false);
            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent);
        }
        /// <summary>
        /// Opens an attack window: the slowdown count returns to zero, the behavior is told the
        /// attack began, collision is enabled and the hurt list is cleared, so each window starts
        /// with an empty list.
        /// </summary>
        protected void AttackBegin(XplActTemplate.StructActTemplate.FrameData.Event.AttackBeginData attackBegin)
        {
            if (Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.SlowDown) != null)
                Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.SlowDown).nSlowDownCount = 0; //技能阶段执行完后，将技能阶段的减速次数清零
            Parent.Behavior.OnAttackBegin(attackBegin, 0);
            Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, true);
            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent);
        }

        /// <summary>
        /// Plain slowdown needs the entity's slowdown text-key switch; local time scale is tied to
        /// the player's GUID, while global time scale passes 0 instead.
        /// </summary>
        private void PlayActingSlowdown(ActingSlowdown actingSlowdown)
        {
            if (actingSlowdown.m_emSlowDownType == SlowDownType.SlowDown)
            {
                if (Parent.BehaviorData.EnableAnimSlowDownTextKey)
                {
                    Parent.Behavior.SlowDown(actingSlowdown.m_nSlowDownTime, actingSlowdown.m_nSlowDownMut);
                }
            }
            else if (actingSlowdown.m_emSlowDownType == SlowDownType.LocalTimeScale)
            {
                Parent.EntityWorld.StartTimeScale(actingSlowdown.m_emSlowDownType, actingSlowdown.m_nSlowDownMut, actingSlowdown.m_nSlowDownTime, Parent.PlayerGUID);
            }
            else if (actingSlowdown.m_emSlowDownType == SlowDownType.GlobalTimeScale)
            {
                Parent.EntityWorld.StartTimeScale(actingSlowdown.m_emSlowDownType, actingSlowdown.m_nSlowDownMut, actingSlowdown.m_nSlowDownTime, 0);
            }
        }
        /// <summary>
        /// Showing builds ghosting parameters from the event; hiding disables ghosting; neither
        /// happens without a ghosting component.
        /// </summary>
        private void PlayGhosting(ActingGhostingParam ghostingParam)
        {
            if (ghostingParam.m_bIsShow)
            {
                if (Parent.GhostingComp != null)
                {
                    var ghostingData = new GhostingParam(ghostingParam);
                    Parent.GhostingComp.OnGhostEnable(ghostingData);
                }
            }
            else
            {
                if (Parent.GhostingComp != null)
                    Parent.GhostingComp.OnGhostDisable();
            }
        }

        /// <summary>
        /// Camera screen effects here and below run only for the local player outside prediction
        /// control; hiding passes null to the camera manager.
        /// </summary>
        private void PlayGhostingImage(GhostImage ghostImage)
        {
            if (Parent.IsInPredictControl() || !Parent.IsLocalPlayer)
            {

            }
            else
            {
                if (ghostImage.m_bIsShow)
                {
                    LSSingleton<CameraManager>.Instance.ShowGhostImage(ghostImage);
                }
                else
                {
                    LSSingleton<CameraManager>.Instance.ShowGhostImage(null);
                }
            }
        }

        private void PlayColorShift(ColorShift colorShift)
        {
            if (Parent.IsInPredictControl() || !Parent.IsLocalPlayer)
            {

            }
            else
            {
                if (colorShift.m_bIsShow)
                {
                    LSSingleton<CameraManager>.Instance.ShowScreenColorShift(colorShift);
                }
                else
                {
                    LSSingleton<CameraManager>.Instance.ShowScreenColorShift(null);
                }
            }
        }
        private void PlayScreenBlackWhite(ScreenBlackWhiteFlash image)
        {
            if (Parent.IsInPredictControl() || !Parent.IsLocalPlayer)
            {

            }
            else
            {
                if (image.m_bIsShow)
                {
                    LSSingleton<CameraManager>.Instance.ShowScreenBlackWhite(image);
                }
                else
                {
                    LSSingleton<CameraManager>.Instance.ShowScreenBlackWhite(null);
                }
            }
        }

        private void PlayInvisible(XplActTemplate.StructActTemplate.FrameData.Event.InvisibleData invisibleData)
        {
            // Type 1 starts invisibility, type 2 drops the data and marks it for clearing, other
            // types do nothing; without the ability data nothing happens.
            AbilityData_Invisible abilityData = Parent.GetSkillAbilityData<AbilityData_Invisible>();
            if (abilityData != null)
            {
                if (invisibleData.m_nInvisibleType == 1)
                {
                    abilityData.StartInvisible(invisibleData);
                    abilityData.IsToStart = true;
                }
                else if (invisibleData.m_nInvisibleType == 2)
                {
                    abilityData.invisibleData = null;
                    abilityData.IsToClear = true;
                }
            }
        }

        private void ShowWorldKey(XplActTemplate.StructActTemplate.FrameData.Event.SkillWordsData skillWordsData)
        {
            // Skill words are broadcast only for the local player and never under prediction
            // control.
            if (Parent.IsInPredictControl())
                return;
            if (Parent.IsLocalPlayer && skillWordsData != null)
            {
                game.GameMessenger.Broadcast(DgMsgID.ActingWordsID, skillWordsData);
            }
        }

        private void ShowSkillWarningTips(XplActTemplate.StructActTemplate.FrameData.Event.SkillWarningWords skillWordsData)
        {
            // Unlike ShowWorldKey, warning tips show for any entity outside prediction control,
            // not just the local player.
            if (Parent.IsInPredictControl())
                return;

            if (skillWordsData != null)
            {
                Global.Messenger.Broadcast<string, object>(DgMsgID.UI_SHOW, "UGUI_BattleSkillWarningCtrl", skillWordsData);
            }
        }

        /// <summary>
        /// The stop-on-end option is remembered for OnActingEnd before the colour twinkle starts;
        /// the alpha version below works the same way.
        /// </summary>
        private void PlayTwinkleData(XplCommon.TwinkleData twinkleData)
        {
            if (Parent.IsInPredictControl())
                return;

            m_bStopColorTwinkleOnStateEnd = twinkleData.m_bStopOnStateEnd;
            Parent.EntityWorld.twinkleManager.StartColorTwinkle(twinkleData.m_nID, Parent, twinkleData.m_nDelayTime, twinkleData.m_nDurationTime);
        }

        private void PlayAlphaTwinkleData(XplCommon.TwinkleData alphaTwinkleData)
        {
            if (Parent.IsInPredictControl())
                return;

            m_bStopAlphaTwinkleOnStateEnd = alphaTwinkleData.m_bStopOnStateEnd;
            Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(alphaTwinkleData.m_nID, Parent, alphaTwinkleData.m_nDelayTime, alphaTwinkleData.m_nDurationTime);
        }

        /// <summary>
        /// Splash screens go straight to the camera manager outside prediction control.
        /// </summary>
        private void PlaySplashScreen(List<SplashScreenData> splashScreenData)
        {
            if (Parent.IsInPredictControl())
                return;
            LSSingleton<CameraManager>.Instance.OnSplashScreen(splashScreenData);
        }

        /// <summary>
        /// Ends the current action steady when the entity has a steady component.
        /// </summary>
        public void PlayEndSteadyData(EndSteadyData endSteadyData)
        {
            if (Parent.SteadyComp != null)
            {
                Parent.SteadyComp.CheckEndActionSteady();
            }

        }
        /// <summary>
        /// Any running action steady is ended first. Local data or the game's steady config then
        /// decides: type 1 sets an outline and starts a steady tied to this acting's name, any
        /// other type starts a colour twinkle instead.
        /// </summary>
        public void PlaySteadyData(SteadyData steadyData)
        {
            if (Parent.SteadyComp != null)
            {
                Parent.SteadyComp.CheckEndActionSteady();

                if (steadyData.m_bIsUseLocal)
                {
                    if (steadyData.m_nType == 1)
                    {
                        Parent.SteadyComp.SetOutline(steadyData.m_fOutline);
                        Parent.SteadyComp.AnimationCauseSteady(steadyData.m_nDelayTime, steadyData.m_nDurationTime, steadyData.m_cColor, ActingName, steadyData.m_emSteadyType, steadyData.m_emlevel);
                    }
                    else
                    {
                        Parent.EntityWorld.twinkleManager.StartColorTwinkle(steadyData.m_nTwinkleID, Parent, steadyData.m_nDelayTime, steadyData.m_nDurationTime);
                    }
                }
                else
                {
                    SteadyConfig config = DataLayer.Instance.gameConfigData.GetSteadyConfig();
                    if (config.nType == 1)
                    {
                        Parent.SteadyComp.SetOutline(config.fOutline);
                        Parent.SteadyComp.AnimationCauseSteady(steadyData.m_nDelayTime, steadyData.m_nDurationTime, config.color, ActingName, steadyData.m_emSteadyType, steadyData.m_emlevel);
                    }
                    else
                    {
                        Parent.EntityWorld.twinkleManager.StartColorTwinkle(config.nTwinkleID, Parent, steadyData.m_nDelayTime, steadyData.m_nDurationTime);
                    }
                }
            }

        }
        /// <summary>
        /// Each effect is activated with the current clip name and this acting's name.
        /// </summary>
        protected virtual void PlayActiveEffect(List<XplCommon.ActEffect> effectList, string curActingAnim)
        {
            foreach (var item in effectList)
            {
                Parent.Behavior.ActiveSkillEffect(item, curActingAnim, ActingName);
            }
        }

        /// <summary>
        /// Only the local player or a boss drives the dark screen, and never under prediction
        /// control; a false dark flag clears it, otherwise it starts with this data and is not
        /// deferred to skill end.
        /// </summary>
        protected virtual void PlayDarkScreen(XplCommon.ActingDarkScreen actingDarkScreen)
        {
            //要做一下预测相关的控制
            if (Parent.IsInPredictControl())
                return;

            if (!Parent.IsLocalPlayer && !Parent.Attribute.IsBoss)
                return;
                      
            AbilityData_ScreenEffects abilityData = Parent.GetSkillAbilityData<AbilityData_ScreenEffects>();
            if (actingDarkScreen.m_bDark == false)
            {
                abilityData.IsToClear = true;
            }
            else
            {
                abilityData.IsToStart = true;
                abilityData.IsToDoOnSkillEnd = false;
                abilityData.actingDarkScreen = actingDarkScreen;
            }
        }

        /// <summary>
        /// Ends any running action god state, then starts a new one keyed by this acting's name, or
        /// by "-1" when it should end only with time. Local data or the game's god config picks
        /// outline or twinkle; the config twinkle path still takes its colour from the event.
        /// </summary>
        public void PlayGodData(XplActTemplate.StructActTemplate.FrameData.Event.GodData godData)
        {
            if (Parent.GodComp != null)
            {
                Parent.GodComp.CheckEndActionGod();
                string key = ActingName;
                if (godData.m_bIsOnlyEndWithTime == true) key = "-1";
                if (godData.m_bIsUseLocal)
                {
                    if (godData.m_nType == 1)
                    {
                        bool shapeShifting = false;
                        LSTaiqingdanjingComp taiqingComp = Parent.GetComponent<LSTaiqingdanjingComp>();
                        if (taiqingComp != null) shapeShifting = taiqingComp.IsShapeShifting;

                        Parent.GodComp.SetOutline(godData.m_fOutline);
                        Parent.GodComp.AnimationCauseGod(godData.m_nDelayTime, godData.m_nDuration, key, godData.m_ccolor);
                    }
                    else
                    {
                        Parent.EntityWorld.twinkleManager.StartColorTwinkle(godData.m_nTwinkleID, Parent, godData.m_nDelayTime, godData.m_nDuration);
                        Parent.GodComp.AnimationCauseGod(godData.m_nDelayTime, godData.m_nDuration, key, godData.m_ccolor);
                    }
                }
                else
                {
                    GodConfig config = DataLayer.Instance.gameConfigData.GetGodConfig();
                    if (config.nType == 1)
                    {
                        bool shapeShifting = false;
                        LSTaiqingdanjingComp taiqingComp = Parent.GetComponent<LSTaiqingdanjingComp>();
                        if (taiqingComp != null) shapeShifting = taiqingComp.IsShapeShifting;

                        Parent.GodComp.SetOutline(config.fOutline);
                        Parent.GodComp.AnimationCauseGod(godData.m_nDelayTime, godData.m_nDuration, key, config.color);
                    }
                    else
                    {
                        Parent.EntityWorld.twinkleManager.StartColorTwinkle(config.nTwinkleID, Parent, godData.m_nDelayTime, godData.m_nDuration);
                        Parent.GodComp.AnimationCauseGod(godData.m_nDelayTime, godData.m_nDuration, key, godData.m_ccolor);
                    }
                }
            }
        }

        /// <summary>
        /// Flash and fast move store their data on the ability and raise IsToStart; the ability
        /// data does the movement.
        /// </summary>
        protected virtual void PlayFlash(FlashParamData paramFlash)
        {
            Parent.GetSkillAbilityData<AbilityData_Flash>().CurParamFlash = paramFlash;
            Parent.GetSkillAbilityData<AbilityData_Flash>().IsToStart = true;
        }

        protected virtual void PlayFastMove(FastMoveParamData fastMoveData)
        {
            Parent.GetSkillAbilityData<AbilityData_FastMove>().fastMove = fastMoveData;
            Parent.GetSkillAbilityData<AbilityData_FastMove>().IsToStart = true;
        }

        /// <summary>
        /// Skin changes are skipped under prediction control; a non-empty list also marks the
        /// render ability as having changed skin.
        /// </summary>
        protected virtual void PlayChangeSkin(List<ChangeSkin> changeSkin)
        {
            if (Parent.IsInPredictControl())
                return;

            if (changeSkin != null && changeSkin.Count > 0)
                Parent.GetSkillAbilityData<LSSkillAbility_Render>().HasChangeSkin =  true;

            Parent.Avatar.SkillChangeSkin(changeSkin);
        }

        /// <summary>
        /// Turns the current stick angle into a direction input, then starts a velocity from the
        /// event. An angle of 0 or less counts as no input. Otherwise x and z are -100 times cos
        /// and sin over TRIGON_BASE, normalised to length 10000.
        /// </summary>
        private void OnDirControlInput(Event.DirControlInput dirControlInput)
        {
            int moveAngle = 0;

            if (Parent.CommandHandler == null)
                return;

            moveAngle = Parent.CommandHandler.moveAngle;
            LSVector controllerAxis = LSVector.Zero;
            if (moveAngle > 0)
            {
                controllerAxis.x = -100 * LSAccurateTrigon.Cos(moveAngle) / LSAccurateTrigon.TRIGON_BASE;
                controllerAxis.z = -100 * LSAccurateTrigon.Sin(moveAngle) / LSAccurateTrigon.TRIGON_BASE;
                controllerAxis.Normalize(10000);
            }
            else
            {
                controllerAxis = LSVector.Zero;
            }

            if (Parent.Behavior != null)
            {
                // The axis goes to the main state machine only when the entity has a behavior.
                Parent.Behavior.StateMain.DirectInput(controllerAxis, true);
            }

            Parent.GetSkillAbilityData<AbilityData_ControlInput>().DirControlInput = dirControlInput;

            // The start velocity is divided by LS_FRAME_RATE, and x is mirrored when facing right,
            // the same mirroring RefreshTransform uses.
            LSVector _velocity = dirControlInput.m_vecStartVel / LSDefine.LS_FRAME_RATE;
            _velocity.x = Parent.Transform.FaceRight ? -_velocity.x : _velocity.x;
            Parent.Transform.SetVelAndDir(_velocity);
        }

        /// <summary>
        /// Ends the acting, then tells behavior and, if present, the skill logic component that it
        /// finished normally.
        /// </summary>
        private void OnActingNormalEnd()
        {
            OnActingEnd();
            // 播放动作结束，绑定到Skill的回复idle逻辑
            Parent.Behavior.OnActingNormalEnd(this.ActingName);
            var logicComp = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
            if (logicComp != null)
                logicComp.BeginActingNormalEnd(ActingName);
        }
        /// <summary>
        /// Marks the acting finished and undoes its lasting side effects: root-motion offset,
        /// animation speed, acting-bound model effects, and each twinkle whose stop flag was set.
        /// </summary>
        public virtual void OnActingEnd()
        {
            isFinish = true;
            lastActFrameOffset = LSVector.Zero;
            Parent.Transform.InActingOffset = false;
            ClearAnimSpeed();
            Parent.Model.ClearWhileActingEndEffect(this.ActingName);
            if (m_bStopAlphaTwinkleOnStateEnd == true)
            {
                Parent.EntityWorld.twinkleManager.StopAlphaTwinkle(Parent);
            }

            if (m_bStopColorTwinkleOnStateEnd == true)
            {
                Parent.EntityWorld.twinkleManager.StopColorTwinkle(Parent);
            }
        }

        // 播放动作的时候发生的抢断
        public virtual void OnActingSwitch()
        {
            // An interrupted acting ends through the same OnActingEnd path, and the skill logic is
            // flagged for a switch instead of a normal end.
            isFinish = true;
            OnActingEnd();
            Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent).IsBeginActingNormalSwitch = true;
        }

        /// <summary>
        /// Copies another acting's progress: ResetData rebuilds the tables and a fresh layer list
        /// from the other's template, each layer copies the layer at the same position and gets the
        /// callback again, and the base and local cursor fields are copied last.
        /// </summary>
        public override void OverrideData(BattleEntityActing entityActing)
        {
            if (entityActing.m_ActingData != null)
                this.ResetData(entityActing.m_ActingData);

            if (attackBoxLayerList != null)
            {
                for(int i = 0; i < attackBoxLayerList.Count; i ++)
                {
                    attackBoxLayerList[i].OverrideData(entityActing.attackBoxLayerList[i]);
                    attackBoxLayerList[i].BoxRefreshCallback(Parent.Model.OnRefreshBoxTransformByActing_opt);
                }
            }
                
            base.OverrideData(entityActing);
            this.isStartPlayActing = entityActing.isStartPlayActing;
            this.LastFrameDataListIndex = entityActing.LastFrameDataListIndex;
            this.currentAnimTime = entityActing.currentAnimTime;
            this.lastActFrameOffset = entityActing.lastActFrameOffset;
        }
        /// <summary>
        /// Snapshot copy: returns at once if OverwriteManager reports this object as already
        /// overwritten. Otherwise it copies the other acting's entity, tables, layers, flags and
        /// clocks, keeping null wherever the other has null, then runs the base and custom
        /// overwrite.
        /// </summary>
        public override void Overwrite( EntityActing other)
        {
            if(OverwriteManager.HasOverwrite(this))
                return;

            if (other is BattleEntityActing)
            {
                BattleEntityActing otherActing = other as BattleEntityActing;
                // The owning entity is resolved through SnapshotHelper instead of being assigned
                // directly.
                Parent = SnapshotHelper.Overwrite_LSEntity(Parent, otherActing.Parent);
                this.game = otherActing.game;
                if(otherActing.dictAttackBoxFrame == null)
                {
                    this.dictAttackBoxFrame = null;
                }
                else
                {
                    if(this.dictAttackBoxFrame == null) this.dictAttackBoxFrame = new Dictionary<string, List<KeyValuePair<int, ActingAttackBox>>>();
                    this.dictAttackBoxFrame.Overwrite(otherActing.dictAttackBoxFrame);
                }
                if(otherActing.dictCatchTargetTransformFrame == null)
                {
                    this.dictCatchTargetTransformFrame = null;
                }
                else
                {
                    if(this.dictCatchTargetTransformFrame == null) this.dictCatchTargetTransformFrame = new Dictionary<int, CatchTargetTransform>();
                    this.dictCatchTargetTransformFrame.Overwrite(otherActing.dictCatchTargetTransformFrame);
                }
                if(otherActing.attackBoxLayerList == null)
                {
                    this.attackBoxLayerList = null;
                }
                else
                {
                    if(this.attackBoxLayerList == null) this.attackBoxLayerList = new List<ActingAttackBoxLayer>();
                    this.attackBoxLayerList.Overwrite(otherActing.attackBoxLayerList);
                }
                this.entityState = otherActing.entityState;
                this.m_bStopAlphaTwinkleOnStateEnd = otherActing.m_bStopAlphaTwinkleOnStateEnd;
                this.m_bStopColorTwinkleOnStateEnd = otherActing.m_bStopColorTwinkleOnStateEnd;
                this.isStartPlayActing = otherActing.isStartPlayActing;
                this.currentAnimTime = otherActing.currentAnimTime;
                this.currentAnimTime_ForLoop = otherActing.currentAnimTime_ForLoop;
                // The offset is taken from the value Overwrite returns.
                this.lastActFrameOffset = this.lastActFrameOffset.Overwrite(otherActing.lastActFrameOffset);
                this.LastFrameDataListIndex = otherActing.LastFrameDataListIndex;



            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

}
