/*
 * Scripted walk-in. Entry snaps the entity to ground height and faces it front or back from a bool
 * parameter. It then sets a fixed z velocity toward that side and plays the zoulu_02 walk
 * animation. After two seconds of updates it stops and switches to PoseIdle.
 */
using GameData;
using libLockstep;


namespace BattleLogic
{
	/// <summary>
	/// 进入状态
	/// </summary>
	[DeepCopy.Snapshot]
	public class LSEntityState_WalkInside : LSEntityState
	{
		private int timer;
		public LSEntityState_WalkInside(){}
		
		public LSEntityState_WalkInside(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
		{}

		/// <summary>
		/// Empty, so the base OnStateInit does not run.
		/// </summary>
		protected override void OnStateInit()
		{

		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
			timer = 0;
			Parent.Transform.Vel = LSVector.Zero;
            // The first parameter must be a bool, or the unboxing cast throws.
            bool backGround =  (bool)parameter[0];
			Parent.Transform.FaceFront = backGround;
			// Snaps y to ground height and clears InAir so the walk happens on the ground.
			Parent.Transform.SetPos(new LSVector(Parent.Transform.Pos.x, (long)Parent.Transform.GroundHeight, Parent.Transform.Pos.z), true);
			Parent.Transform.InAir = false;
            // Velocity is +333 on z for a true parameter and -333 for false.
            if (backGround) Parent.Transform.Vel = new LSVector(0, 0, 333);
            else Parent.Transform.Vel = new LSVector(0, 0, -333);
            // CurActing is cleared before the raw animation plays.
            BehaviorData.CurActing = null;
			
			//播放转身走动画
			Behavior.PlayAnim( "zoulu_02", 1000, false, "" );

		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			timer++;
			// Two seconds in frames; the timer and velocity are reset before the switch.
			if (timer >= LSDefine.TimeToFrame(2.0f))
            {
                timer = 0;
                Parent.Transform.Vel = LSVector.Zero;
				Behavior.GotoSubState( LSEntityStateType.PoseIdle );
			}
		}
		
		//覆盖执行
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSEntityState_WalkInside)
			{
                LSEntityState_WalkInside o = other as LSEntityState_WalkInside;
                timer = o.timer;
			}
			base.Overwrite(other);
			this.Overwrite_Custom(other);
		}
	}
}
