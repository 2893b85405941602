/*
 * Animation node for entering a door by vehicle. It forces its entity's god state on, turns off
 * ground pick and requests an entrance through the door's exit, then waits for the vehicle-over
 * message. Only a message naming its own entity clears the forced god state and ends the node.
 */
using GameData;

namespace BattleLogic
{
  [DeepCopy.Snapshot]
  public class AnimProcessEnterDoorNodeVehicle : AnimProcessNode
  {
    private LSEntity mEntity;
    private LSEntity mParent;

    public AnimProcessEnterDoorNodeVehicle()
    {
    }

    public AnimProcessEnterDoorNodeVehicle(LSGame game, LSEntity entity, LSEntity parent, AnimProcessManager manager,
      string proto) : base(
      game, manager, proto)
    {
      mEntity = entity;
      mParent = parent;
    }

    protected override void OnStart()
    {
      AddListener<LSEntity>(DgMsgID.DGMSG_ID_SWITCH_DOOR_PLAYING_VEHICLE_OVER, OnEntranceDone);
      mEntity.BehaviorData.EnableGroundPick = false;
      mEntity.GodComp.ForceSetGod(true);
      DoorInfo info = GameData.DataLayer.Instance.doorData.GetDoorInfo(mParent.Attribute.sceneID,
        (int) mParent.BuddyID);
      EntranceParam entranceParam = new EntranceParam(info.exit);
      mEntity.ProcessMsg<object>((int) LSEntityMsg.INFORMATION_ENTRANCE_REQUEST, entranceParam);
    }

    protected override void OnEnd()
    {
      RemoveListener<LSEntity>(DgMsgID.DGMSG_ID_SWITCH_DOOR_PLAYING_VEHICLE_OVER, OnEntranceDone);
    }

    private void OnEntranceDone(LSEntity entity)
    {
      // Both worlds' heroes tell of their vehicles' leaves on the one messenger; only this node's own hero ends it.
      if (entity != mEntity)
        return;
      // The god state is cleared before End, so it is off by the time the manager checks whether
      // every node has finished.
      mEntity.GodComp.ForceSetGod(false);
      End();
    }
  }
}
