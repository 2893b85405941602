// Stand-in for the game's relay server: the lockstep relay that a battle run as the relay client
// (framework type 1) sends its seat's commands to and gets every frame back from, each frame with
// the commands of all seats. It runs in the same process and reaches no network: a frame comes back
// a set number of frames after the relay closed it, as over a connection with that latency.
using System.Collections.Generic;

namespace net
{
    /// <summary>
    /// The relay of one room. Each Tick closes the next frame with the commands that asked for it
    /// (or for an earlier frame, already closed) and puts it on its way back; a frame is received
    /// a set number of ticks (the latency) after it was closed, frames in order.
    /// </summary>
    public class LocalRelay<TCommand>
    {
        /// <summary>One frame of the lockstep stream: its number and each seat's commands, in the order sent.</summary>
        public class Frame
        {
            public int frameNo;
            public List<KeyValuePair<int, TCommand>> commands = new List<KeyValuePair<int, TCommand>>();
        }

        private readonly int m_latencyFrames;
        private int m_closedFrame = 0;
        private int m_tick = 0;
        /// <summary>Commands not yet in a frame, by the frame they asked for.</summary>
        private readonly SortedDictionary<int, List<KeyValuePair<int, TCommand>>> m_waiting = new SortedDictionary<int, List<KeyValuePair<int, TCommand>>>();
        /// <summary>Closed frames on their way back, with the tick they arrive on.</summary>
        private readonly Queue<KeyValuePair<int, Frame>> m_inFlight = new Queue<KeyValuePair<int, Frame>>();

        public LocalRelay(int latencyFrames)
        {
            m_latencyFrames = latencyFrames < 0 ? 0 : latencyFrames;
        }

        /// <summary>The last frame the relay has closed; the next Tick closes the one after.</summary>
        public int ClosedFrame
        {
            get { return m_closedFrame; }
        }

        /// <summary>
        /// A seat's command for the given frame; a frame already closed cannot take it, so it goes
        /// into the next frame the relay closes.
        /// </summary>
        public void Send(int seat, int frameNo, TCommand command)
        {
            int frame = frameNo > m_closedFrame ? frameNo : m_closedFrame + 1;
            List<KeyValuePair<int, TCommand>> list;
            if (!m_waiting.TryGetValue(frame, out list))
            {
                list = new List<KeyValuePair<int, TCommand>>();
                m_waiting.Add(frame, list);
            }
            list.Add(new KeyValuePair<int, TCommand>(seat, command));
        }

        /// <summary>One frame time of the relay: closes the next frame and sends it back.</summary>
        public void Tick()
        {
            m_tick++;
            Frame frame = new Frame();
            frame.frameNo = ++m_closedFrame;
            List<KeyValuePair<int, TCommand>> list;
            if (m_waiting.TryGetValue(frame.frameNo, out list))
            {
                m_waiting.Remove(frame.frameNo);
                frame.commands = list;
            }
            m_inFlight.Enqueue(new KeyValuePair<int, Frame>(m_tick + m_latencyFrames, frame));
        }

        /// <summary>The next frame that has come back by now, if any.</summary>
        public bool TryReceive(out Frame frame)
        {
            if (m_inFlight.Count > 0 && m_inFlight.Peek().Key <= m_tick)
            {
                frame = m_inFlight.Dequeue().Value;
                return true;
            }
            frame = null;
            return false;
        }
    }
}
