namespace BattleLogic
{
    /// <summary>How LSFrameAnimation moves along its path.</summary>
    public class ControllerParams
    {
        /// <summary>Constant speed along the path, in position units per second.</summary>
        public long distanceSpeed;
    }
}
