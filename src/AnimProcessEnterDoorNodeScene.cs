/*
 * Animation node that plays the door's opening scene animation on the current scene's visual. It
 * turns off the entity's ground pick and has the entity request an entrance through the door's
 * exit. It ends when the door-playing-over message names its own entity, and OnEnd removes the
 * listener.
 */
using System;
using GameData;

namespace BattleLogic
{
  [DeepCopy.Snapshot]
  public class AnimProcessEnterDoorNodeScene : AnimProcessNode
  {
    private LSEntity mEntity;
    private LSEntity mParent;

    public AnimProcessEnterDoorNodeScene()
    {
    }

    public AnimProcessEnterDoorNodeScene(LSGame game, LSEntity entity, LSEntity parent, AnimProcessManager manager,
      string proto) : base(
      game, manager, proto)
    {
      mEntity = entity;
      mParent = parent;
    }

    protected override void OnStart()
    {
      AddListener<LSEntity>(DgMsgID.DGMSG_ID_SWITCH_DOOR_PLAYING_OVER, OnEntranceDone);
      mEntity.BehaviorData.EnableGroundPick = false;
      DoorInfo info = GameData.DataLayer.Instance.doorData.GetDoorInfo(mParent.Attribute.sceneID,
        (int) mParent.BuddyID);
      // Reads game.CurScene, which is null while the game has no copy, so this node needs a game
      // that has started.
      game.CurScene.SceneVisual.PlaySceneAnimation(info.openSceneAnimID);
      EntranceParam entranceParam = new EntranceParam(info.exit);
      mEntity.ProcessMsg<object>((int) LSEntityMsg.INFORMATION_ENTRANCE_REQUEST, entranceParam);
    }

    protected override void OnEnd()
    {
      RemoveListener<LSEntity>(DgMsgID.DGMSG_ID_SWITCH_DOOR_PLAYING_OVER, OnEntranceDone);
    }

    private void OnEntranceDone(LSEntity entity)
    {
      // Both worlds' heroes tell of their entrances on the one messenger; only this node's own hero ends it.
      if (entity != mEntity)
        return;
      End();
    }
  }
}
