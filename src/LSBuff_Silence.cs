/*
 * Silences the owner's skills while active by setting the Silence flag on the skill component data
 * in OnEnter and clearing it in OnExit; both steps are skipped for an entity without LsSkill.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_Silence : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        public override void OnEnter()
        {
            if (EntityLogic.LsSkill != null)
                EntityLogic.LsSkill.ComponentData.Silence = true;
        }

        public override void OnExit()
        {
            if (EntityLogic.LsSkill != null)
                EntityLogic.LsSkill.ComponentData.Silence = false;
        }

        public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_Silence)
			{
				var src = other as LSBuff_Silence; 
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
