/*
 * Puts the owner into a forced steady state with the outline and color from the game's steady
 * config on enter. On exit it sets the color to a default LColor and lifts the force.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_Steady : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        public override void OnEnter()
        {
            SteadyConfig steadyConfig = DataLayer.Instance.gameConfigData.GetSteadyConfig();

            EntityLogic.SteadyComp.SetOutline(steadyConfig.fOutline); // outlinefactor
            EntityLogic.SteadyComp.SetColor(steadyConfig.color);  // 染色
            EntityLogic.SteadyComp.ForceSetSteady(true);
        }

        public override void OnExit()
        {
            // Exit resets only the color and the force flag.
            EntityLogic.SteadyComp.SetColor(new LColor()); // color clear
            EntityLogic.SteadyComp.ForceSetSteady(false);
        }

        public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_Steady)
			{
				var src = other as LSBuff_Steady; 
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
