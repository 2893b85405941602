/*
 * Target registration that gives way to a held last attacker: while hasLastAttacker is set,
 * RegisterTarget succeeds at once and UnregisterTarget does nothing.
 */
using BattleLogic;
public partial class BossAgent : EntityAgent
{
    public virtual bool RegisterTarget()
    {
        if (hasLastAttacker)
            return true;

        return FindTarget() != -1;
    }

    public void UnregisterTarget()
    {
        if (hasLastAttacker)
            return;

        if (curTarget != null)
        {
            curTarget = null;
        }
    }
}
