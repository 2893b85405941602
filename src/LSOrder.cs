namespace BattleLogic
{
    /// <summary>
    /// Orders an agent sends to its entity on the message pipes. Numbers from 186000, apart from
    /// the other message id sets.
    /// </summary>
    public static class LSOrder
    {
        public const int MSGID_ACTOR_IDLE = 186000;
    }
}
