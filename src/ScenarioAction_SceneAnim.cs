/*
 * Sends a GM_SCENE_ANIMATION message carrying the resource name, the animation name and three
 * flags. It reports the step when EVENT_SCENE_ANIMATION_END arrives.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    /// <summary>
    /// 场景动画
    /// </summary>
    class ScenarioAction_SceneAnim : ScenarioAction
    {
        public ScenarioAction_SceneAnim(LSGame game)
            : base(game)
        {
        
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            AddListener<string>(DgMsgID.EVENT_SCENE_ANIMATION_END, OnSceneAnimationEnd);
            game.ProcessGameMsg(null, RoutineTypeID.GM_SCENE_ANIMATION,new object[] {actorUnit.strResName ,actorUnit.strAniName ,actorUnit.bIsNeedHeroMove,actorUnit.bIsNeedCameraNotFollow,actorUnit.bIsNeedDelete});
        }

        /// <summary>
        /// Any scene animation end event ends the action; the resource name passed in is not
        /// compared with strResName.
        /// </summary>
        private void OnSceneAnimationEnd(string strResName)
        {
            InputScenarioCmd();
            RemoveListener<string>(DgMsgID.EVENT_SCENE_ANIMATION_END, OnSceneAnimationEnd);
        }
	}

}
