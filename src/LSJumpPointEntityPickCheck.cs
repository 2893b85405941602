using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Puts a jump point (portal) on the ground-pick map while it is in the world, over its floor
    /// area, so the ground cells under it know it (drops are not placed there, heroes standing
    /// there find it). A hero who steps on the open door goes through it: the door's passage
    /// (DoorInfo.enterDoorAnimProto) runs in an AnimProcessEnterDoorManager, which tells the scene
    /// when the hero is through.
    /// </summary>
    [Snapshot]
    public class LSJumpPointEntityPickCheck : LSLogicComponent
    {
        /// <summary>Floor area registered in AttachToWorld, removed with the same size.</summary>
        private int m_nBlockX;
        private int m_nBlockY;
        private bool m_bOnGround;
        /// <summary>
        /// The passage of the heroes who stepped on the door (one a team). Scene changes are the
        /// main world's, so only the main world's jump point runs it and a snapshot leaves it out.
        /// </summary>
        [IgnoreSnapshot]
        private AnimProcessEnterDoorManager m_enterDoor;

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            RegisterMsg<LSEntity>(MessageID.ID_ENTITY_ENTER_RANGE, OnSomeoneInMe);
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            if (Parent.Attribute == null || m_bOnGround)
                return;
            m_nBlockX = Parent.Attribute.EntityFloorAeraX;
            m_nBlockY = Parent.Attribute.EntityFloorAeraY;
            game.GroundPickManager.AddGroundEntity(Parent, m_nBlockX, m_nBlockY, new Matrix2x2(), new LSVector());
            m_bOnGround = true;
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            if (!m_bOnGround)
                return;
            game.GroundPickManager.RemoveGroundEntity(Parent, m_nBlockX, m_nBlockY, new LSVector());
            m_bOnGround = false;
        }

        public override void Update()
        {
            base.Update();
            if (m_enterDoor != null)
                m_enterDoor.Update();
        }

        /// <summary>
        /// A living hero on the open door starts its passage; the manager takes each team once.
        /// </summary>
        private void OnSomeoneInMe(LSEntity entity)
        {
            if (!entity.IsCharacter || !entity.Attribute.IsAlive || Parent.EntityWorld != game.Main_EntityWorld)
                return;
            LSJumpPointBehavior behavior = Parent.Behavior as LSJumpPointBehavior;
            if (behavior == null || !behavior.IsOpen)
                return;
            DoorInfo door = DataLayer.Instance.doorData.GetDoorInfo(Parent.Attribute.sceneID, (int)Parent.BuddyID);
            if (door == null || string.IsNullOrEmpty(door.enterDoorAnimProto))
                return;
            if (m_enterDoor == null)
                m_enterDoor = new AnimProcessEnterDoorManager(game, door.enterDoorAnimProto);
            m_enterDoor.AddNode(entity, Parent, door.enterDoorAnimProto);
            m_enterDoor.Excute();
        }

        public override void ResetOnRecycleByPool()
        {
            m_bOnGround = false;
            m_enterDoor = null;
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSJumpPointEntityPickCheck src = other as LSJumpPointEntityPickCheck;
            if (src != null)
            {
                m_nBlockX = src.m_nBlockX;
                m_nBlockY = src.m_nBlockY;
                m_bOnGround = src.m_bOnGround;
            }
            base.Overwrite(other);
        }
    }
}
