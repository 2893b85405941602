using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// A missile's landing with a follow-up missile (StateTypeObserver.LSMovingMissileStateEvent_DroppingBomb,
    /// the flight's drop result eDropResult.NewMissile, "落地爆炸后新触发飞行道具"): the missile explodes where it
    /// landed as a hit's explosion does (LSMissileState_Exploding: it stops, no longer hits, plays its
    /// explosion and is removed after it), while the flight's landing handler launches the follow-up
    /// missile of its GROUND hit-launch entry from that point.
    /// </summary>
    [Snapshot]
    public class LSMissileState_DroppingBomb : LSMissileState_Exploding
    {
        public LSMissileState_DroppingBomb() { }
        public LSMissileState_DroppingBomb(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }
    }
}
