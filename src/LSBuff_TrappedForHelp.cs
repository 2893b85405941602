/*
 * Holds the owner in a trapped-for-help state: OnEnter stops any physical translation and sets the
 * behavior flag, and OnExit clears the flag.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_TrappedForHelp : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        public override void OnEnter()
        {
            EntityLogic.Transform.StopPhysicalTranslate();
            EntityLogic.Behavior.InTrappedForHelp = true;
        }

        public override void OnExit()
        {
            EntityLogic.Behavior.InTrappedForHelp = false;
        }

        public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_TrappedForHelp)
			{
				var src = other as LSBuff_TrappedForHelp; 
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
