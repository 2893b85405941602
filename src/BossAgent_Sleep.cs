/*
 * Every REGISTERTARGET_INTERVALTIME frames, SleepUpdate tries RegisterTarget. A successful
 * registration or an OnActivateEvent call ends the sleep, and the next update reports BT_SUCCESS
 * once.
 */
using BattleLogic;
public partial class BossAgent : EntityAgent
{
    /// <summary>
    /// Integer division: with FRAME_RATE 30 this is 3 frames.
    /// </summary>
    readonly int REGISTERTARGET_INTERVALTIME = libLockstep.Config.FRAME_RATE / 10;
    private bool isSleepEnd = false;
    public behaviac.EBTStatus curSleepState = behaviac.EBTStatus.BT_SUCCESS;

    public void SleepUpdate()
    {
        if (RegisterTargetCounter.Update())
        {
            if (RegisterTarget())
            {
                isSleepEnd = true;
            }

            RegisterTargetCounter.Reset(REGISTERTARGET_INTERVALTIME);
        }

        if (isSleepEnd)
        {
            isSleepEnd = false;
            curSleepState = behaviac.EBTStatus.BT_SUCCESS;
        }
    }

    public void OnActivateEvent()
    {
        isSleepEnd = true;
    }

}
