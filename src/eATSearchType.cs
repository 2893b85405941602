namespace BattleLogic
{
    /// <summary>
    /// How a target is searched for; SearchPartner looks among the searcher's partners, as a
    /// scenario does when it puts a buff on an actor.
    /// </summary>
    public enum eATSearchType
    {
        SearchPartner = 1,
    }
}
