namespace GameData
{
    /// <summary>
    /// One condition that opens a stage door, with its parameter and the progress made on it.
    /// </summary>
    public class DoorOpenCondition
    {
        public DoorOpenCond eConditionType;
        /// <summary>Condition parameter, for example the target monster ids.</summary>
        public string sConditionParam;
        public bool isFinish;
        public bool failed;
        public long progress;
        public int progressMax;
        /// <summary>Frames of the time limit, or of the time passed, depending on the condition.</summary>
        public int progressLimitTime;
    }
}
