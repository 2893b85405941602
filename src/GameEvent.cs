/*
 * Wraps one row of the game-event table as a runtime event that tracks completion and failure. The
 * constructor copies the row's fields. InitData then splits eventAction into an action type and
 * value. EventComplete uses those two values to fire the action right after marking the event
 * complete. CheckOutTime turns the time limit into steps and compares it with the current scene
 * part's step counter. UpdateParam and CheckCondition are virtual hooks: the base versions ignore
 * their input and report true.
 */
using System;
using BattleLogic;
using GameData;
using Tableload;

namespace BattleLogic
{
    public class GameEvent
    {
        /// <summary>
        /// Both action fields are set only by InitData and stay 0 until then. Type 0 matches
        /// neither branch in ExecuteEventAction, so completing an event that was never initialised
        /// runs no action.
        /// </summary>
        private int actionValue;
        private int actionType;
        public int eventID;
        public GameEventType eventType;
        public string eventParam;
        public int limitTime;
        public string eventAction;
        public bool isComplete;
        public bool isFailure;

        public GameEvent(StrucCTblGameEvent gameEventData)
        {
            this.eventID = gameEventData.m_nEventID;
            this.eventType = (GameEventType)gameEventData.m_nEventType;
            this.eventParam = gameEventData.m_strEventParam;
            this.eventAction = gameEventData.m_strEventAction;
            this.limitTime = gameEventData.m_nLimitTime;
        }

        /// <summary>
        /// Expects text such as "1,5" (quotes are stripped first), which gives actionType 1 and
        /// actionValue 5. Any other piece count leaves both fields unchanged. A piece that is not a
        /// number makes int.Parse throw FormatException.
        /// </summary>
        public virtual void InitData()
        {
            if (this.eventAction != null)
            {
                string[] array = this.eventAction.Replace("\"", "").Split(new char[]
                {
                    ','
                });
                if (array != null && array.Length == 2)
                {
                    this.actionType = int.Parse(array[0]);
                    this.actionValue = int.Parse(array[1]);
                }
            }
        }

        public virtual void UpdateParam(object data)
        {
        }

        public virtual bool CheckCondition()
        {
            return true;
        }

        /// <summary>
        /// A limit of 0 means the event never times out. Otherwise the limit is multiplied by
        /// LS_FRAME_RATE and compared with ScenePartActiveAccTime, which LSScene.UpdateLockstep
        /// raises by one each step and Active resets to 0. For example, a limit of 10 at a rate of
        /// 15 times out once the part has run 150 steps.
        /// </summary>
        public bool CheckOutTime(LSGame game)
        {
            if (this.limitTime == 0)
            {
                return false;
            }
            int num = this.limitTime * LSDefine.LS_FRAME_RATE;
            return game.CurScene.ScenePartActiveAccTime >= num;
        }

        public virtual void EventFailure(LSGame game)
        {
            this.isFailure = true;
        }

        /// <summary>
        /// The flag is set before the action runs, so code reached from the action already sees the
        /// event as complete.
        /// </summary>
        public virtual void EventComplete(LSGame game)
        {
            this.isComplete = true;
            this.ExecuteEventAction(game);
        }

        /// <summary>
        /// Type 1 calls OnOpenDoor on every jump point whose BuddyID equals actionValue, and more
        /// than one can match. Type 2 starts scenario actionValue, passed as both scenario
        /// arguments, in the current scene. Any other type does nothing.
        /// </summary>
        private void ExecuteEventAction(LSGame game)
        {
            if (this.actionType == 1)
            {
                for (int i = 0; i < game.Main_EntityWorld.EntityCollection.JumpPoints.Count; i++)
                {
                    if (game.Main_EntityWorld.EntityCollection.JumpPoints[i].BuddyID == this.actionValue)
                    {
                        LSJumpPointBehavior lsjumpPointBehavior = game.Main_EntityWorld.EntityCollection.JumpPoints[i].GetComponent<LSBehavior>() as LSJumpPointBehavior;
                        if (lsjumpPointBehavior != null)
                        {
                            lsjumpPointBehavior.OnOpenDoor();
                        }
                    }
                }
            }
            else if (this.actionType == 2)
            {
                game.scenarioManager.OnStartScenario(this.actionValue, this.actionValue, game.CurScene.SceneID);
            }
        }
    }
}
