/*
 * Animation node that sends its entity through a door's exit. On start it listens for the
 * door-playing-over message, turns off the entity's ground pick, and asks the entity to enter
 * using the exit of the DoorInfo found from the parent's scene and BuddyID. When the message
 * arrives the node ends, and OnEnd removes the listener.
 */
using System;
using GameData;

namespace BattleLogic
{
  [DeepCopy.Snapshot]
  public class AnimProcessEnterDoorNodeHero : AnimProcessNode
  {
    private LSEntity mEntity;
    private LSEntity mParent;

    public AnimProcessEnterDoorNodeHero()
    {
    }

    public AnimProcessEnterDoorNodeHero(LSGame game, LSEntity entity, LSEntity parent, AnimProcessManager manager,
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
      EntranceParam entranceParam = new EntranceParam(info.exit);
      mEntity.ProcessMsg<object>((int) LSEntityMsg.INFORMATION_ENTRANCE_REQUEST, entranceParam);
    }

    protected override void OnEnd()
    {
      RemoveListener<LSEntity>(DgMsgID.DGMSG_ID_SWITCH_DOOR_PLAYING_OVER, OnEntranceDone);
    }

    /// <summary>
    /// Ends on the message for any entity; the entity it carries is not compared with mEntity.
    /// </summary>
    private void OnEntranceDone(LSEntity entity)
    {
      End();
    }
  }
}
