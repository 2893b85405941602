/*
 * Shows the boss introduction UI for the entity in the pit named by the actor unit. It then waits
 * for the UI's end event before reporting the step through InputScenarioCmd. A missing pit entity
 * ends the action at once with an error log.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_BossShow : ScenarioAction
    {
        public ScenarioAction_BossShow(LSGame game) : base(game)
        {

        }
        protected override void OnStart(ActorUnit actorUnit)
        {
            // 战斗内容ID对应Pit ID
            int pitID = actorUnit.nActorID;
            LSEntity entity = game.Main_EntityWorld.EntityManager.GetEntityByPid(pitID);

            if (entity == null)
            {
                LSLog.LogError("BossShow 无效的boss Pit : " + pitID);
                isFinished = true;
                return;
            }
            // The listener stays registered until OnBossShowEnd removes it. The UI payload is the
            // entity's template ID, sprite atlas and icon, in that order.
            AddListener(DgMsgID.EVENT_BOSS_SHOW_END, OnBossShowEnd);
            Broadcast<string, object>(DgMsgID.UI_SHOW, "UIScenarioEntityShowCtrl",new object[] { entity.TemplateID, actorUnit.sprAtlas, actorUnit.sprIcon});
            isFinished = false;
        }
        private void OnBossShowEnd()
        {
            RemoveListener(DgMsgID.EVENT_BOSS_SHOW_END, OnBossShowEnd);
            InputScenarioCmd();
        }

    }
}
