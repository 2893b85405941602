/*
 * OnUseProvoke plays the provoke action. Each OnProvokeUpdate call counts one frame until the
 * count passes MAX_PROVOKE_TIME, five seconds' worth of frames; it then sets curProvokeState to
 * BT_SUCCESS and restarts the count.
 */
using BattleLogic;
public partial class BossAgent : EntityAgent
{
    public void OnProvokeUpdate()
    {
        provokeAccTime++;
        if (provokeAccTime > MAX_PROVOKE_TIME)
        {
            OnProvokeEnd();
            provokeAccTime = 0;
        }
    }

    public void OnProvokeEnd()
    {
        curProvokeState = behaviac.EBTStatus.BT_SUCCESS;
    }

    private readonly int MAX_PROVOKE_TIME = 5 * libLockstep.Config.FRAME_RATE;
    private int provokeAccTime = 0;
    public behaviac.EBTStatus curProvokeState = behaviac.EBTStatus.BT_SUCCESS;
    public void OnUseProvoke()
    {
        curEntity.Behavior.DoAction("Tiaoxin_01", true);
    }
}
