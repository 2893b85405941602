using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Carries out what the AI intention decides, one event after the other: walking to a point
    /// (over the path the entity finds), waiting a number of frames, or asking for a skill. Events
    /// added since the last UpdateEvent replace the running ones when UpdateEvent is called. The
    /// _isDestination flags tell the intention how the last walk went: reached (every event done),
    /// unreachable (no path), no way or broken (as the move state reported). The intention hears
    /// LocomotionMsgCode.SkillEnd once the last skill it asked for is over (or was refused), and
    /// the code of a wait event when the wait is over; a skill the entity takes counts as a hit of
    /// the AI (LSAISystem.IncreaseSkillHitCounts).
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAILocomotionMainState : LSAIState
    {
        private const int EVENT_WALK = 0;
        private const int EVENT_WAIT = 1;
        private const int EVENT_SKILL = 2;

        /// <summary>
        /// One queued event.
        /// </summary>
        public class LocomotionEvent
        {
            public int nKind;
            /// <summary>
            /// The caller's event code.
            /// </summary>
            public int nEventType;
            public LSVector vecDest;
            public LSPace pace;
            /// <summary>
            /// Frames to wait: before a walk starts, or the whole wait event.
            /// </summary>
            public int nFrame;
            public bool bFaceTarget;
            public int nSkillID;

            public void Overwrite(LocomotionEvent other)
            {
                nKind = other.nKind;
                nEventType = other.nEventType;
                vecDest = other.vecDest;
                pace = other.pace;
                nFrame = other.nFrame;
                bFaceTarget = other.bFaceTarget;
                nSkillID = other.nSkillID;
            }
        }

        public bool _isDestinationReached = false;
        public bool _isDestinationUnreachable = false;
        public bool _isDestinationNoWay = false;
        public bool _isDestinationBreak = false;

        private List<LocomotionEvent> m_listPending = new List<LocomotionEvent>();
        private List<LocomotionEvent> m_listEvent = new List<LocomotionEvent>();
        private LocomotionEvent m_curEvent = null;
        private bool m_bWalking = false;
        /// <summary>
        /// The skill last asked for, until the intention has heard that it is over.
        /// </summary>
        private int m_nSkillID = 0;

        public LSAILocomotionMainState()
            : base()
        {
        }

        public LSAILocomotionMainState(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem)
            : base(game, stateid, parent, baseAISystem)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg<FindPathResult>(MsgType.FindPathResult, OnMoveEnd);
            RegisterMsg(MessageID.ON_AI_DISABLE, OnAIDisable);
        }

        public void AddWalkEvent(int eventType, LSVector dest, LSPace pace, int delay, bool faceTarget = false)
        {
            LocomotionEvent ev = new LocomotionEvent();
            ev.nKind = EVENT_WALK;
            ev.nEventType = eventType;
            ev.vecDest = dest;
            ev.pace = pace;
            ev.nFrame = delay;
            ev.bFaceTarget = faceTarget;
            m_listPending.Add(ev);
        }

        public void AddSkillEvent(int eventType, int skillID)
        {
            LocomotionEvent ev = new LocomotionEvent();
            ev.nKind = EVENT_SKILL;
            ev.nEventType = eventType;
            ev.nSkillID = skillID;
            m_listPending.Add(ev);
        }

        /// <summary>
        /// Waits the given number of frames.
        /// </summary>
        public void AddEvent(int eventType, int frame)
        {
            LocomotionEvent ev = new LocomotionEvent();
            ev.nKind = EVENT_WAIT;
            ev.nEventType = eventType;
            ev.nFrame = frame;
            m_listPending.Add(ev);
        }

        /// <summary>
        /// Drops the running events, clears the flags and starts the events added since.
        /// </summary>
        public void UpdateEvent()
        {
            m_listEvent.Clear();
            m_listEvent.AddRange(m_listPending);
            m_listPending.Clear();
            m_curEvent = null;
            m_bWalking = false;
            ClearFlags();
            NextEvent();
        }

        public bool CheckSkillEventIsExist(int skillID)
        {
            if (m_curEvent != null && m_curEvent.nKind == EVENT_SKILL && m_curEvent.nSkillID == skillID)
                return true;
            return m_listEvent.Exists(e => e.nKind == EVENT_SKILL && e.nSkillID == skillID)
                || m_listPending.Exists(e => e.nKind == EVENT_SKILL && e.nSkillID == skillID);
        }

        /// <summary>
        /// Forgets every event and flag.
        /// </summary>
        public void Reset()
        {
            m_listPending.Clear();
            m_listEvent.Clear();
            m_curEvent = null;
            m_bWalking = false;
            m_nSkillID = 0;
            ClearFlags();
        }

        private void ClearFlags()
        {
            _isDestinationReached = false;
            _isDestinationUnreachable = false;
            _isDestinationNoWay = false;
            _isDestinationBreak = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            CheckSkillEnd();
            if (m_curEvent == null || m_bWalking)
                return;
            if (m_curEvent.nFrame > 0)
            {
                m_curEvent.nFrame--;
                return;
            }
            if (m_curEvent.nKind == EVENT_WAIT)
            {
                int eventType = m_curEvent.nEventType;
                NextEvent();
                SendToIntention(eventType);
            }
            else if (m_curEvent.nKind == EVENT_WALK)
                StartWalk(m_curEvent);
        }

        /// <summary>
        /// Takes the next event; a skill is asked for at once. With no event left the destination
        /// counts as reached.
        /// </summary>
        private void NextEvent()
        {
            while (m_listEvent.Count > 0)
            {
                m_curEvent = m_listEvent[0];
                m_listEvent.RemoveAt(0);
                if (m_curEvent.nKind != EVENT_SKILL)
                    return;
                LSEntity entity = Parent;
                if (entity != null && entity.LsSkill != null)
                {
                    m_nSkillID = m_curEvent.nSkillID;
                    if (entity.LsSkill.RequestUseSkill(m_curEvent.nSkillID))
                        AISystem.IncreaseSkillHitCounts();
                }
            }
            m_curEvent = null;
            _isDestinationReached = true;
        }

        private void StartWalk(LocomotionEvent ev)
        {
            LSEntity entity = Parent;
            if (entity == null || entity.Behavior == null)
            {
                Finish(ref _isDestinationUnreachable);
                return;
            }
            PathWay pathWay = PathWay.PW_Run;
            if (ev.pace == LSPace.Walk)
                pathWay = PathWay.PW_Walk;
            else if (ev.pace == LSPace.Default && LSVector.Magnitude(ev.vecDest - entity.Transform.Pos) <= 5000)
                pathWay = PathWay.PW_Walk;
            // A walk that faces its target turns to it here, as EntityAgent.DoMove does; the path move keeps that facing.
            AISystem.FaceTarget(ev.bFaceTarget);
            if (entity.Behavior.TryFindPath(ev.vecDest, pathWay, !ev.bFaceTarget, PathType.PT_DEFAULT))
                m_bWalking = true;
            else
                Finish(ref _isDestinationUnreachable);
        }

        /// <summary>
        /// The move state reports how the walk ended; the intention hears it as a step end.
        /// </summary>
        public void OnMoveEnd(FindPathResult result)
        {
            if (!m_bWalking)
                return;
            m_bWalking = false;
            if (result == FindPathResult.Success)
                NextEvent();
            else if (result == FindPathResult.Break)
                Finish(ref _isDestinationBreak);
            else
                Finish(ref _isDestinationNoWay);
            LSAISystem system = AISystem;
            if (system != null && system.IntentionState != null)
                system.IntentionState.ProcessMsg<FindPathResult>(MsgType.MGT_STATE_INTENTION_STEPEND, result);
        }

        /// <summary>
        /// The AI is switched off (LSAISystem.SetEnableAI): its events are dropped, as LSAISystem.Reset drops them, and a
        /// walk it started is left through the path move's Idle message, so the player's stick takes over; the
        /// intention hears the message after this (it sleeps).
        /// </summary>
        public void OnAIDisable()
        {
            bool walking = m_bWalking;
            Reset();
            if (walking)
                Parent.Behavior.StateMain.ProcessMsg(MsgType.Idle);
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// The skill asked for is over once the entity uses no skill (the AI runs again only when
        /// the entity stands, so a skill it took has ended by then).
        /// </summary>
        private void CheckSkillEnd()
        {
            if (m_nSkillID == 0)
                return;
            LSEntity entity = Parent;
            if (entity != null && entity.LsSkill != null && entity.LsSkill.UsingSkillID != GlobleDefine.SKL_INVALID)
                return;
            m_nSkillID = 0;
            SendToIntention(LocomotionMsgCode.SkillEnd);
        }

        private void SendToIntention(int msgId)
        {
            LSAISystem system = AISystem;
            if (system != null && system.IntentionState != null)
                system.IntentionState.ProcessMsg(msgId);
        }

        /// <summary>
        /// Ends the run with the given flag set.
        /// </summary>
        private void Finish(ref bool flag)
        {
            flag = true;
            m_listEvent.Clear();
            m_curEvent = null;
            m_bWalking = false;
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSAILocomotionMainState)
            {
                LSAILocomotionMainState o = other as LSAILocomotionMainState;
                _isDestinationReached = o._isDestinationReached;
                _isDestinationUnreachable = o._isDestinationUnreachable;
                _isDestinationNoWay = o._isDestinationNoWay;
                _isDestinationBreak = o._isDestinationBreak;
                OverwriteList(m_listPending, o.m_listPending);
                OverwriteList(m_listEvent, o.m_listEvent);
                if (o.m_curEvent == null)
                    m_curEvent = null;
                else
                {
                    if (m_curEvent == null) m_curEvent = new LocomotionEvent();
                    m_curEvent.Overwrite(o.m_curEvent);
                }
                m_bWalking = o.m_bWalking;
                m_nSkillID = o.m_nSkillID;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        private static void OverwriteList(List<LocomotionEvent> list, List<LocomotionEvent> other)
        {
            list.Clear();
            for (int i = 0; i < other.Count; i++)
            {
                LocomotionEvent ev = new LocomotionEvent();
                ev.Overwrite(other[i]);
                list.Add(ev);
            }
        }
    }
}
