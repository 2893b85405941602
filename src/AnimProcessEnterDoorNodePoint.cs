/*
 * Animation node that places its entity at the door's destination position at once. It then sends
 * MSG_SWITCH_DOOR with the parent's scene id and the door id, and ends when the door-playing-over
 * message names this node's own entity.
 */
using GameData;

namespace BattleLogic
{
  [DeepCopy.Snapshot]
  public class AnimProcessEnterDoorNodePoint : AnimProcessNode
  {
    private LSEntity mEntity;
    private LSEntity mParent;

    public AnimProcessEnterDoorNodePoint()
    {
    }

    public AnimProcessEnterDoorNodePoint(LSGame game, LSEntity entity, LSEntity parent, AnimProcessManager manager,
      string proto) : base(
      game, manager, proto)
    {
      mEntity = entity;
      mParent = parent;
    }

    protected override void OnStart()
    {
      AddListener<LSEntity>(DgMsgID.DGMSG_ID_SWITCH_DOOR_PLAYING_OVER, OnEntranceDone);
      DoorInfo info = GameData.DataLayer.Instance.doorData.GetDoorInfo(mParent.Attribute.sceneID,
        (int) mParent.BuddyID);
      mEntity.Transform.SetPos(info.vecDestPosition, false);
      // Sent to the parent's world only. By LSGame.ProcessGameMsg, the copy and the managers also
      // hear it only when that world is the main one; the other world does not get it.
      game.ProcessGameMsg<int, int>(mParent.EntityWorld, (int) MSG.MSG_SWITCH_DOOR, mParent.Attribute.sceneID,
        info.nDoorId);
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
