namespace BattleLogic
{
    /// <summary>
    /// Default messages broadcast by the framework, such as the network analysis after every
    /// scene has loaded. Numbers from 187000, apart from the other message id sets.
    /// </summary>
    public enum MDefault
    {
        NetAnalysis_Analyse = 187000,
    }
}
