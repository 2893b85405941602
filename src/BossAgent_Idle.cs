/*
 * SetWait starts a wait of the event's Times length and stops the entity. IdleUpdate counts its
 * calls and sets curIdleState to BT_SUCCESS once the count passes that length.
 * IdleRestAttackTarget may re-pick the target while the boss stands.
 */
using BattleLogic;
public partial class BossAgent : EntityAgent
{
    public int _standSelectTargetProp = 0;
    private int idleAccTime = 0;
    private int totalIdleTime = 0;
    public behaviac.EBTStatus curIdleState = behaviac.EBTStatus.BT_SUCCESS;
    public void IdleRestAttackTarget()
    {
        _standSelectTargetProp = _aiParam._StandSelectTargetProb;
        if (_standSelectTargetProp > 0)
        {
            int _randomCircle = curEntity.EntityWorld.GameRandom.Range(0, 100);
            if (_randomCircle < _standSelectTargetProp)
            {
                // This runs while hasLastAttacker may still be set, in which case curTarget stays.
                // Once the flag is cleared below, RegisterTarget goes on to FindTarget.
                UnregisterTarget();
                if (lastAttacker != null)
                {
                    lastAttacker = null;
                    hasLastAttacker = false;
                }
                RegisterTarget();
            }
        }
    }

    public void IdleUpdate()
    {
        if (idleAccTime > totalIdleTime)
        {
            curIdleState = behaviac.EBTStatus.BT_SUCCESS;
            idleAccTime = 0;
        }
        idleAccTime++;
    }

    public void SetWait(object obj)
    {
        GameData.LSAIActionEvent Event = (GameData.LSAIActionEvent)obj;
        totalIdleTime = Event.Times;
        idleAccTime = 0;
        curEntity.Behavior.StateMain.DirectInput(LSVector.Zero,true);
        curEntity.ProcessMsg(LSOrder.MSGID_ACTOR_IDLE, MsgDispatchDir.MDD_OWN_CLIENT);//接收者
    }
}
