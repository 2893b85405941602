using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_BlackScreen : ScenarioAction
    {
        private int showUiTime = 0;
        public ScenarioAction_BlackScreen(LSGame game)
            : base(game)
        {

        }
        /// <summary>
        /// Duration in logic frames: half a second each when x or z is positive, plus y in units of
        /// 1/10000 second. For example, with a frame rate of 30, x=1, z=0 and y=20000 give 15 + 6 =
        /// 21 frames.
        /// </summary>
        protected override void OnStart(ActorUnit actorUnit)
        {
            isFinished = false;

            if (actorUnit.lVector3.x > 0) showUiTime += LSDefine.LS_FRAME_RATE / 2;
            if (actorUnit.lVector3.z > 0) showUiTime += LSDefine.LS_FRAME_RATE / 2;
            showUiTime += (int)((actorUnit.lVector3.y * LSDefine.LS_FRAME_RATE) / 10000);

            //开始处理表现层的逻辑
            this.Broadcast<string, object>(DgMsgID.UI_SHOW, "UIBlackScreenCtrl", actorUnit.lVector3);
        }

        /// <summary>
        /// The action finishes once the counter reaches zero or less. A start total of zero
        /// or less therefore finishes on the first update.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (isFinished)
                return;
            showUiTime--;
            if (showUiTime <= 0)
            {
                isFinished = true;
            }
        }

    }
}
