/*
 * Plays a performance scene loaded from performData by the ID in nShowID. OnStart builds an
 * LSScenarioSceneUnit and OnUpdate ticks it. SCENE_PERFORM_END finishes the action and ends the
 * scene. A missing ID finishes at once with an error log.
 */
using UnityEngine;
using GFramework;
using GameData;
using AbstractVisual;
using Debug = UnityEngine.Debug;

namespace BattleLogic
{
    class ScenarioAction_SceneShow : ScenarioAction
    {
        private LSScenarioSceneUnit scene;


        public ScenarioAction_SceneShow(LSGame game)
            : base(game)
        {

        }

        /// <summary>
        /// Read through DataLayer on every access.
        /// </summary>
        private ScenarioPerformData performData
        {
            get { return DataLayer.Instance.performData; }
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            isFinished = false;
            PerformSceneData data = performData.GetPerformSceneData(int.Parse(actorUnit.nShowID));
            if (data != null)
            {
                // Listens on game.GameMessenger directly, and the matching removal in
                // OnScenePerformOK goes through it as well.
                game.GameMessenger.AddListener(DgMsgID.SCENE_PERFORM_END, OnScenePerformOK);
                scene = LSClassFactory.Instance.CreateClass<LSScenarioSceneUnit>(game, new object[] {data});
            }
            else
            {
                isFinished = true;
                LSLog.LogErrorEmphasis("表演场景找不到 id ：" + int.Parse(actorUnit.nShowID));
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (scene != null)
            {
                scene.OnUpdate();
            }
        }

        /// <summary>
        /// Nulls scene after OnEnd, so repeated calls end the scene only once.
        /// </summary>
        public override void DoEnd()
        {
            if (scene != null)
            {
                scene.OnEnd();
                scene = null;
            }

        }

        private void OnScenePerformOK()
        {
            isFinished = true;
            game.GameMessenger.RemoveListener(DgMsgID.SCENE_PERFORM_END, OnScenePerformOK);
            DoEnd();
        }
    }
}
