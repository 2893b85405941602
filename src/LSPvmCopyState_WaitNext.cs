/*
 * On entry, picks up every dropped item for the local player, makes it invincible and idle, opens
 * the battle-end and joystick UIs, re-enables input and ground pick and shows the end task tip;
 * after GameOverAutoBackTime scaled to frames it broadcasts OpenScoreBoard once. Exit and destroy
 * both broadcast CloseScoreBoard.
 */
using GameData;
using Global;
using libLockstep;

namespace BattleLogic
{
    public class LSPvmCopyState_WaitNext : LSCopyState
    {
        LSCounter waitForBack = null;

        public LSPvmCopyState_WaitNext(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnUpdate()
        {
            if (waitForBack != null)
            {
                if (waitForBack.Update())
                {
                    waitForBack = null;
                    this.Broadcast(DgMsgID.OpenScoreBoard);
                }
            }
        }

        protected override void OnStateBegin(object[] parameter)
        {
            // 捡拾战斗掉落的道具
            foreach (var dropItem in game.Main_EntityWorld.EntityCollection.DropedItems)
            {
                // Each pickup is credited to the local player's BuddyID; EntitySelf must be
                // non-null here and in the steps below.
                game.Main_EntityWorld.EntitySelf.UseItemComp.PickUpSucces(game.Main_EntityWorld.EntitySelf.BuddyID, dropItem);
            }

            // GameOverAutoBackTime is multiplied by LS_FRAME_RATE, e.g. 5 * 20 = 100 frames.
            int delayTime = DataLayer.Instance.miscData.GameOverAutoBackTime * LSDefine.LS_FRAME_RATE;
            waitForBack = new LSCounter(delayTime);

            //强制无敌
            game.Main_EntityWorld.EntitySelf.GodComp.ForceSetGod(true);

            game.Main_EntityWorld.EntitySelf.Behavior.StateMain.GotoSubState((int)LSEntityStateType.SST_IDLE);

            Broadcast(DgMsgID.UGUI_Open, "UGUI_Battle_EndCtrl");
            Global.Messenger.Broadcast(DgMsgID.UGUI_Open, "UGUI_JoystickCtrl");
            game.EnableInputCommand = true;
            game.Main_EntityWorld.EntitySelf.BehaviorData.EnableGroundPick = true;

            //显示任务提示
            Broadcast(DgMsgID.ShowTaskTip, GameData.TaskTipType.TaskTipType_End);
        }

        protected override void OnStateEnd()
        {
            // Clearing the counter cancels a pending OpenScoreBoard if the state ends before the
            // wait runs out.
            waitForBack = null;
            Broadcast(DgMsgID.CloseScoreBoard);
        }

        protected override void OnStateDestroy()
        {
            base.OnStateDestroy();

            Broadcast(DgMsgID.CloseScoreBoard);
        }
    }
}
