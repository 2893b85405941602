/*
 * Stand-alone game delegate that adds nothing to LSGameDelegate beyond an empty constructor.
 */
namespace BattleLogic
{
    /*
	 * 这里实现了处理逻辑专用的委托
	*/
    public class LSDelegate_StandAlone : LSGameDelegate
    {
        public LSDelegate_StandAlone()
        { 
        }
    }
}
