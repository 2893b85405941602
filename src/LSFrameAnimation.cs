/*
 * Moves the entity along a list of points at a fixed distance per frame and reports event
 * positions as it reaches them. SetPath copies the points and derives the step from the
 * controller's distanceSpeed; SetEvent copies the event positions and the callback; Run places the
 * entity on the first point and starts. Each Update spends the step across as many points as it
 * reaches. Stop clears the path, the events and the callback, so SetPath and SetEvent must be
 * called again before the next Run.
 */
using System;
using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Moves the entity frame by frame along a path of points at a constant speed (a vehicle
    /// driving in or out), and calls back with the index of each event position it reaches.
    /// </summary>
    [Snapshot]
    public class LSFrameAnimation : LSLogicComponent
    {
        private List<LSVector> m_listPath = new List<LSVector>();
        private List<LSVector> m_listEventPos = new List<LSVector>();
        private long m_nStep;
        private int m_nNextPoint;
        private int m_nNextEvent;
        private bool m_bRunning;
        /// <summary>
        /// The attribute keeps the callback out of snapshots, but Overwrite still copies it from
        /// the source.
        /// </summary>
        [IgnoreSnapshot]
        private Action<int> m_onEvent;

        public bool IsRunning { get { return m_bRunning; } }

        public override void ResetOnRecycleByPool()
        {
            Stop();
        }

        public void SetPath(List<LSVector> path, ControllerParams controllerParams)
        {
            m_listPath.Clear();
            if (path != null)
                m_listPath.AddRange(path);
            long speed = controllerParams == null ? 0 : controllerParams.distanceSpeed;
            // Integer division can give zero, so the step is at least 1. With no controller
            // params, speed is 0 and the step is 1.
            m_nStep = Math.Max(1, speed / LSDefine.LS_FRAME_RATE);
        }

        /// <summary>onEvent gets the index in eventPos of each position reached (null: no events).</summary>
        public void SetEvent(Action<int> onEvent, List<LSVector> eventPos)
        {
            m_onEvent = onEvent;
            m_listEventPos.Clear();
            if (eventPos != null)
                m_listEventPos.AddRange(eventPos);
        }

        /// <summary>Puts the entity on the first point and starts moving.</summary>
        public void Run()
        {
            if (m_listPath.Count == 0 || Parent.Transform == null)
                return;
            m_nNextPoint = 1;
            m_nNextEvent = 0;
            m_bRunning = true;
            Parent.Transform.SetPos(m_listPath[0], false);
            CheckEvent(m_listPath[0]);
            // A path of a single point ends here: the entity is placed on it and the run stops at
            // once.
            if (m_nNextPoint >= m_listPath.Count)
                Stop();
        }

        public void Stop()
        {
            m_bRunning = false;
            m_onEvent = null;
            m_listPath.Clear();
            m_listEventPos.Clear();
        }

        public override void Update()
        {
            base.Update();
            if (!m_bRunning)
                return;

            LSVector pos = Parent.Transform.Pos;
            long left = m_nStep;
            // The step can carry past several points in one frame. With a step of 10, a point 4
            // away is reached with 6 left, and the entity then moves 6 toward the following point.
            while (left > 0 && m_nNextPoint < m_listPath.Count)
            {
                LSVector target = m_listPath[m_nNextPoint];
                LSVector delta = target - pos;
                long dist = LSVector.Magnitude(delta);
                if (dist <= left)
                {
                    pos = target;
                    left -= dist;
                    m_nNextPoint++;
                    CheckEvent(pos);
                    // The event callback may call Stop, which clears the path. The update then
                    // returns without setting this frame's position.
                    if (!m_bRunning)
                        return;
                }
                else
                {
                    delta.Normalize(left);
                    pos = pos + delta;
                    left = 0;
                }
            }
            Parent.Transform.SetPos(pos, false);
            if (m_nNextPoint >= m_listPath.Count)
                Stop();
        }

        private void CheckEvent(LSVector pos)
        {
            // Events fire in list order and only at reached points. A match needs a distance
            // within one step. An event position that is never matched holds back every later one.
            while (m_nNextEvent < m_listEventPos.Count && LSVector.Distance(m_listEventPos[m_nNextEvent], pos) <= m_nStep)
            {
                int index = m_nNextEvent++;
                if (m_onEvent != null)
                    m_onEvent(index);
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSFrameAnimation src = other as LSFrameAnimation;
            if (src != null)
            {
                m_listPath.Clear();
                m_listPath.AddRange(src.m_listPath);
                m_listEventPos.Clear();
                m_listEventPos.AddRange(src.m_listEventPos);
                m_nStep = src.m_nStep;
                m_nNextPoint = src.m_nNextPoint;
                m_nNextEvent = src.m_nNextEvent;
                m_bRunning = src.m_bRunning;
                m_onEvent = src.m_onEvent;
            }
            base.Overwrite(other);
        }
    }
}
