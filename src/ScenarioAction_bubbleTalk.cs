/*
 * Queues a logic command for the next frame that shows a speech bubble over an actor, and marks
 * the action finished at once. The callback finds the actor by type and ID and loads bubble data
 * by the ID in nShowID. It then broadcasts both with nShowSet as fSec.
 */
using UnityEngine;
using GFramework;
using GameData;

namespace BattleLogic
{
    class ScenarioAction_bubbleTalk : ScenarioAction
    {
        public ScenarioAction_bubbleTalk(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            LogicCommand cm = new LogicCommand();
            cm.args = new object[] { actorUnit };
            cm.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1; // 下一帧执行
            cm.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, RoutineTypeID.GM_LOGIC_COMMAND, cm);
            isFinished = true;
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            // args[0] must be the ActorUnit packed in OnStart.
            if(args == null)
                return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            
            LSEntity entity = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            // A missing actor returns silently; only missing bubble data is logged.
            if (entity == null)
                return;
            int id = int.Parse(actorUnit.nShowID);
            Bubble bubbleData = DataLayer.Instance.scenarioData.GetBubbleTalk(id);
            // nShowSet is an int widened to float, so fSec is always a whole number.
            float fSec = actorUnit.nShowSet;
            if (bubbleData == null)
            {
                LSLog.LogError("无效的冒泡对话ID" + id);
                return;
            }
            else
            {
                //发送消息到表现层显示UI
                Broadcast<object, object, float>(DgMsgID.EVENT_BUBBLE_TALK_TO_LOGIC, entity, bubbleData, fSec);
                return;
            }
        }

    }
}
