using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// AI of pits and ruders: the pit intention state, acting by the pit's action kind.
    /// </summary>
    [Snapshot]
    public class LSAIPit : LSAISystem
    {
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            CreateIntentionState();
        }

        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);
            CreateIntentionState();
        }

        private void CreateIntentionState()
        {
            if (intentionState != null)
                PullOutMsgPipe(intentionState);
            intentionState = CreatIntention();
            intentionMainStateCache = intentionState;
            PlugInMsgPipe(intentionState);
            intentionState.Init();
        }
    }
}
