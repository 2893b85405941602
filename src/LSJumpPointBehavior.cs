/*
 * Controls a jump point that opens and closes like a door. isOpen tracks whether the state machine
 * was last sent to the Open or the Hide sub-state, and the entity is listed as a jump point while
 * attached to the world. Pool reuse and recycling both return it to the hidden sub-state.
 */
namespace BattleLogic
{
    using DeepCopy;

    [Snapshot]
    public class LSJumpPointBehavior : LSBehavior
    {
        /// <summary>
        /// Changed only together with a sub-state transition, in OnOpenDoor, OnDoorClose and pool
        /// reuse.
        /// </summary>
        private bool isOpen = false;
        public bool IsOpen
        {
            get { return isOpen; }
        }

        public LSJumpPointBehavior()
        { }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            LSEntityMainState main = new LSJumpPointState(game, 0, null, this);
            AddEntityState(LSStateType.Main, main);
            main.Init();
            this.PlugInMsgPipe(main);
        }

        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);
            isOpen = false;
            this.StateMain.GotoSubState((int)CustomEntityTransSubState.Hide);
        }

        public override void ResetOnRecycleByPool()
        {
            base.ResetOnRecycleByPool();
            this.StateMain.GotoSubState((int)CustomEntityTransSubState.Hide);
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            this.Parent.EntityWorld.EntityCollection.AddJumpPoint(this.Parent);
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            Parent.EntityWorld.EntityCollection.RemoveJumpPoint(Parent);
        }

        public void OnOpenDoor()
        {
            isOpen = true;
            this.StateMain.GotoSubState((int)CustomEntityTransSubState.Open);
        }

        public void OnDoorClose()
        {
            isOpen = false;
            this.StateMain.GotoSubState((int)CustomEntityTransSubState.Hide);
        }

        public override void Overwrite (LSComponent other)
        {
            if (HasOverwrite(this))
				return;
			if(other is LSJumpPointBehavior)
			{
				LSJumpPointBehavior _other = other as LSJumpPointBehavior;
                // Only the flag is copied; the state machine's sub-state is not changed here.
                this.isOpen =  _other.isOpen ;
            }
			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
