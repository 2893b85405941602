/*
 * Promotion-mode game delegate that adds nothing to LSGameDelegate beyond its constructor.
 */
namespace BattleLogic
{
	public class LSDelegate_Promotion : LSGameDelegate
	{
		public LSDelegate_Promotion() : base()
		{

		}
	}
}
