/*
 * Declares an empty LSBase subclass with only a parameterless constructor.
 */
using GameData;
using libLockstep;
namespace BattleLogic
{
	public class LSSkillLogicManager : LSBase
	{
		public LSSkillLogicManager ()
		{
		}
	}
}
