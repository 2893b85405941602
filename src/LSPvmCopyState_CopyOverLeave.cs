/*
 * Copy-over leave sub-state. A live local player loses AI, is forced into god mode and goes idle.
 * It then either stays where it is or runs to the door found for auto-fight path finding. Either
 * way it waits until the player is idle, then plays win and throws copy-over-leave-end up so the
 * parent moves on to score. God mode is cleared on end.
 */
using GameData;

namespace BattleLogic
{
	public class LSPvmCopyState_CopyOverLeave : LSCopyState
	{
		LSVector destPos;
		LSPauseActionParam param;
		private bool activeFindPath = false;
		private bool copyOverNotMove = false;

		public LSPvmCopyState_CopyOverLeave(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{

		}

		protected override void OnStateDestroy()
		{
		}

		protected override void OnUpdate()
		{
			LSEntity player = game.Main_EntityWorld.EntitySelf;
			// Set from the copy table on begin; win and leave-end run once, since the flag is
			// cleared.
			if(copyOverNotMove)
			{
				if(player != null)
				{
					if(player.Behavior.IsIdle())
					{
						game.Main_EntityWorld.EntitySelf.Behavior.StateMain.GotoSubState(LSBehaviorDefine.BHVS_WIN);
						ThrowMsg_Up(FFMsgDefine.MSG_ID_COPYOVER_LEAVEEND);
						copyOverNotMove = false;
					}
				}
			}
			else
			{
				// Path finding starts once, on the first idle update after begin.
				if(!activeFindPath)
					return;
				if(player != null)
				{
					if(player.Behavior.IsIdle())
					{
						player.Transform.EnableGroundBlock = false;
						player.Behavior.TryFindPath(destPos, PathWay.PW_Run, true, PathType.PT_DEFAULT);
						activeFindPath = false;

						DoorData doorData = DataLayer.Instance.doorData;
						int sceneID = game.CurScene.SceneID;
						DoorInfo mdInfo = null;
						bool isAIDoor = doorData.IsAIDoor(sceneID, out mdInfo);
						// For an AI door whose exit is a monster jump-out with a nonzero vehicle
						// id, ground pick is turned on and no leave-end is thrown here.
						if(isAIDoor && mdInfo.exit.actBorn == BornAction.MonsterJumpOut && mdInfo.exit.vehicleID != 0)
						{
							game.Main_EntityWorld.EntitySelf.BehaviorData.EnableGroundPick = true;
						}
						else
						{
							game.Main_EntityWorld.EntitySelf.Behavior.StateMain.GotoSubState(LSBehaviorDefine.BHVS_WIN);
							ThrowMsg_Up(FFMsgDefine.MSG_ID_COPYOVER_LEAVEEND);
						}
					}
				}
			}
		}

		protected override void OnStateBegin(object[] parameter)
		{
			LSEntity player = game.Main_EntityWorld.EntitySelf;
			// A dead player skips everything, so the parent moves on at once.
			if(player.Attribute.DeathORAliveFlag == eDeathORAlive.Dead)
			{
				ThrowMsg_Up(FFMsgDefine.MSG_ID_COPYOVER_LEAVEEND);
				return;
			}

			player.AISystem.SetEnableAI(false);
			player.GodComp.ForceSetGod(true);

			// A player in a skill state is not forced to idle; OnUpdate waits until it is idle.
			if(!player.BehaviorData.InSkillState)
				player.Behavior.StateMain.GotoSubState(LSBehaviorDefine.BHVS_IDLE);
			if(parameter != null)
			{
				if(parameter.Length != 0)
				{
					param = parameter[0] as LSPauseActionParam;
				}
			}
			
			sCopyInfo copyInfo = game.CurCopy.GetCopyInfoData();
			copyOverNotMove = copyInfo.copyTbl.bCopyOverNotMove;
			if(!copyOverNotMove)
			{
				DoorData doorData = DataLayer.Instance.doorData;
				int sceneID = game.CurScene.SceneID;
				LSVector playerPos = player.Transform.Pos;
				destPos = doorData.GetAutoFightFindPathDoorDestPos(sceneID, playerPos);

				activeFindPath = true;
			}
		}

		protected override void OnStateEnd()
		{
			game.Main_EntityWorld.EntitySelf.GodComp.ForceSetGod(false);
		}
	}
}
