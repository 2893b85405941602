/*
 * Each frame, reads the battle's current scenario and, when its id, step or end-step flag changes,
 * looks up that step's actor units in the scenario data. It prints the dialog, boss show or camera
 * move each unit shows and queues it as a panel with a close frame. When a panel's frame comes, it
 * broadcasts the matching end event to the battle. Other show types are only printed. Leaving a
 * scenario or changing step drops all queued panels.
 */
using System;
using System.Collections.Generic;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// The client's scenario panels: when a step of the playing scenario shows a dialog, a boss or
    /// takes the camera, the client shows it and, once the player has seen it (SHOW_FRAMES frames
    /// here, where nobody presses on), closes it and tells the battle (EVENT_SCENARIO_DIALOG_END,
    /// EVENT_BOSS_SHOW_END, EVENT_CLOSE_CAMERA_SCENARIO_MODE), as the client's panels do. It prints
    /// what it shows.
    /// </summary>
    public class HostScenarioUI
    {
        /// <summary>Frames a panel stays up.</summary>
        private const int SHOW_FRAMES = 20;

        /// <summary>
        /// A shown actor unit and the frame on which it gets closed.
        /// </summary>
        private struct Panel
        {
            public ActorUnit unit;
            public int closeFrame;
        }

        /// <summary>
        /// -1 means no scenario is being tracked; it is reset on leaving, so re-entering the same
        /// scenario counts as a change and shows its step again.
        /// </summary>
        private int m_scenarioID = -1;
        private int m_step = -1;
        private bool m_endStep;
        private readonly List<Panel> m_panels = new List<Panel>();

        public void Update(LSGame game)
        {
            ScenarioManager.ScenarioInfo info = game.scenarioManager.CurScenario;
            int frame = game.GameModel.CurFrameIndex;
            if (!info.bInScenario)
            {
                m_scenarioID = -1;
                m_panels.Clear();
                return;
            }
            // Any of the three changing marks a new step; panels still open from the old step are
            // dropped without sending their end events.
            if (info.nScenarioID != m_scenarioID || info.nStepIndex != m_step || info.bEndStep != m_endStep)
            {
                m_scenarioID = info.nScenarioID;
                m_step = info.nStepIndex;
                m_endStep = info.bEndStep;
                m_panels.Clear();
                ShowStep(game, frame);
            }
            // Walks backwards so RemoveAt does not skip the panel after the one removed.
            for (int i = m_panels.Count - 1; i >= 0; i--)
            {
                if (frame < m_panels[i].closeFrame)
                    continue;
                Close(game, frame, m_panels[i].unit);
                m_panels.RemoveAt(i);
            }
        }

        private void ShowStep(LSGame game, int frame)
        {
            ScenarioUnit scenario = DataLayer.Instance.scenarioData.GetScenarioUnit(m_scenarioID);
            // End steps and normal steps are separate lists; m_endStep picks which list m_step
            // indexes.
            List<StepUnit> steps = scenario == null ? null : (m_endStep ? scenario.listEndStep : scenario.listStep);
            if (steps == null || m_step >= steps.Count)
                return;
            // The step is printed one-based.
            Console.WriteLine("[frame {0}] scenario {1} step {2}", frame, m_scenarioID, m_step + 1);
            foreach (ActorUnit unit in steps[m_step].listActorUnit)
            {
                string shown = null;
                switch ((ShowType)unit.nShowType)
                {
                    case ShowType.eLogic_Dialog:
                        // nShowID is a string here; int.Parse throws if it is not a number.
                        ScenarioDialog dialog = DataLayer.Instance.scenarioData.GetScenarioDialog(int.Parse(unit.nShowID));
                        shown = dialog != null ? string.Format("dialog {0}: {1}: \"{2}\"", dialog.nDialogID, dialog.strSpeakerName, dialog.strContent) : "dialog " + unit.nShowID;
                        break;
                    case ShowType.eLogic_BossShow:
                        shown = "boss show of " + unit.nActorID;
                        break;
                    case ShowType.eLogic_CameraMove:
                        shown = string.Format("camera {0} on actor {1}", unit.OpType, unit.nActorID);
                        break;
                    default:
                        Console.WriteLine("[frame {0}]   {1} (actor {2}, show {3})", frame, (ShowType)unit.nShowType, unit.nActorID, unit.nShowID);
                        break;
                }
                if (shown == null)
                    continue;
                Console.WriteLine("[frame {0}]   {1}", frame, shown);
                Panel panel;
                panel.unit = unit;
                // The delay in seconds becomes frames, truncated by the cast: at frame 100,
                // fDelayTime 0.5 and a FRAME_RATE of 20, the close frame is 100 + 10 + 20 = 130.
                panel.closeFrame = frame + (int)(unit.fDelayTime * libLockstep.Config.FRAME_RATE) + SHOW_FRAMES;
                m_panels.Add(panel);
            }
        }

        /// <summary>
        /// Only the three show types ShowStep queues ever reach here; each sends the end event its
        /// step waits on.
        /// </summary>
        private static void Close(LSGame game, int frame, ActorUnit unit)
        {
            switch ((ShowType)unit.nShowType)
            {
                case ShowType.eLogic_Dialog:
                    // The dialog id goes back as the broadcast argument.
                    game.GameMessenger.Broadcast(DgMsgID.EVENT_SCENARIO_DIALOG_END, int.Parse(unit.nShowID));
                    break;
                case ShowType.eLogic_BossShow:
                    game.GameMessenger.Broadcast(DgMsgID.EVENT_BOSS_SHOW_END);
                    break;
                case ShowType.eLogic_CameraMove:
                    game.GameMessenger.Broadcast(DgMsgID.EVENT_CLOSE_CAMERA_SCENARIO_MODE);
                    break;
            }
            Console.WriteLine("[frame {0}]   closed {1} {2}", frame, (ShowType)unit.nShowType, unit.nShowID);
        }
    }
}
