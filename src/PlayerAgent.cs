/*
 * An EntityAgent with an empty constructor and no members of its own.
 */
using BattleLogic;
public class PlayerAgent : EntityAgent
{
    public PlayerAgent() { }
}
