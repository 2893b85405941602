/*
 * Stage codes 0 to 5 for a two-channel sequence, from Normal through End.
 */
namespace BattleLogic
{
    public enum ReplyMagicState
    {
        Normal = 0,
        // 通道一开始
        ActiveOne = 1,
        // 通道一结束
        ActiveTwo = 2,
        // 通道二开始
        ResumeOne = 3,
        // 通道二结束
        Exit = 4,
        // 全部结束
        End = 5,
    }
}
