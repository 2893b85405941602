/*
 * Owns the battle's copy logic and the current scene logic, and keeps both plugged into the game's
 * message pipe. Init resets the GameModel battle flags, builds the copy logic from the seed's
 * type, activates it and subscribes OnSceneActived. Each scene activation after that replaces the
 * scene logic with one built from the scene's type. UpdateLockstep forwards every lockstep tick to
 * the copy logic and then the scene logic. Finalized deactivates and unplugs both, resets the
 * scene fields in GameModel and drops the subscription, so Init and Finalized are called in pairs.
 */
using UnityEngine;
/// <summary>
/// scene
/// </summary>
namespace BattleLogic
{
    public class LSGameLogicMgr : LSBase
    {
        /// <summary>
        /// Copy id from the seed, passed to the scenario trigger on every scene activation.
        /// </summary>
        private int copyID = -1;
        /// <summary>
        /// Id of the previously activated scene, or -1 before the first one; on reconnect it starts
        /// from the seed's lastSceneID.
        /// </summary>
        private int lastSceneID = -1;
        public LSCopyLogic copyLogic;
        public LSSceneLogic sceneLogic;
        public LSGameLogicMgr(LSGame game) : base(game) { }
        public void Init(GameData.LSBattleSeedData seed)
        {
            game.GameModel.NEXT_DOORID = 0;
            game.GameModel.LAST_SCENEID = -1;
            lastSceneID = -1;
            game.GameModel.ENABLE_AI = true;
            game.GameModel.ENABLE_SWOPBUDDY = true;
            game.GameModel.IS_COPYITEM_HUDNAME_ACTIVE = true;
            game.GameModel.BUDDY_SKILL_VOLUME_RATIO = 1f;

            // 场景振动或者变速信息。
            LSSingleton<CameraManager>.Instance.CameraShakeOrSlowEnable = true;

            // On reconnect, the last scene and next door are restored so the first scene
            // activation continues from the saved position.
            if (seed.isReconnect)
            {
                lastSceneID = seed.lastSceneID;
                game.GameModel.NEXT_DOORID = seed.nextDoorID;
            }
            copyID = seed.copyID;
            //初始化副本逻辑
            copyLogic = CreateCopyLogic(seed.type);
            copyLogic.myTeamCamp = seed.myTeamCamp;
            copyLogic.Active(seed.copyID);
            PlugInMsgPipe(copyLogic);
            // Scene activations raised before Init are not handled; because the handler is added
            // with +=, a second Init without a Finalized between would run OnSceneActived twice
            // per event.
            game.GameDelegate.OnSceneActived += OnSceneActived;
        }
        public void Finalized()
        {
            // Each logic is deactivated before it is unplugged, the same order OnSceneActived uses
            // when it replaces a scene logic.
            if (copyLogic != null)
            {
                copyLogic.Deactive();
                PullOutMsgPipe(copyLogic);
            }
            if (sceneLogic != null)
            {
                sceneLogic.Deactive();
                PullOutMsgPipe(sceneLogic);
            }
            game.GameModel.NEXT_DOORID = 0;
            game.GameModel.LAST_SCENEID = -1;

            game.GameDelegate.OnSceneActived -= OnSceneActived;
            copyLogic = null;
            sceneLogic = null;
        }
        /// <summary>
        /// 活动的时间与成绩限制
        /// </summary>
        /// <returns>The copy over condition.</returns>
        public LSCopyOverCondition getCopyOverCondition()
        {
            // Only an LSPVMCopyLogic carries an over condition, and CreateCopyLogic builds one for
            // pvm, the challenge types, fiveTrial, guildChallenge, abyss and boss_war; any other
            // copy logic gives null.
            var copyPvm = copyLogic as LSPVMCopyLogic;
            if (copyPvm != null)
            {
                return copyPvm.copyOverCondition;
            }
            return null;
        }
        /// <summary>
        /// 地图更新
        /// </summary>
        public void UpdateLockstep()
        {
            // Copy logic is ticked before scene logic on each lockstep update; whichever is null
            // is skipped.
            if (copyLogic != null) copyLogic.UpdateLockstep();
            if (sceneLogic != null) sceneLogic.UpdateLockstep();
        }
        ////////////////////////// func /////////////////////////////
        private void OnSceneActived(int sceneID, LSScene activeScene)
        {
            // The previous scene logic is torn down before scenarios are cleared and the new one
            // is built, so two scene logics are never plugged in at once.
            if (sceneLogic != null)
            {
                sceneLogic.Deactive();
                PullOutMsgPipe(sceneLogic);
            }
            if (game.scenarioManager != null) game.scenarioManager.ClearScenarios();
            if (game.GameDelegate.OnStartScenarioTrigger != null)
            {
                // The trigger receives the copy id from Init and the id of the scene now being
                // activated.
                game.GameDelegate.OnStartScenarioTrigger(copyID, sceneID);
            }
            // Scene types without a case, such as team_classic, return null; no scene logic then
            // runs for this scene, but lastSceneID still moves on.
            sceneLogic = CreateSceneLogic(activeScene.SceneType);
            if (sceneLogic != null)
            {
                PlugInMsgPipe(sceneLogic);
                // Active receives the previous scene id when there is one: entering 101 first
                // gives Active(101), and entering 102 next gives Active(101) while lastSceneID
                // becomes 102.
                sceneLogic.Active(lastSceneID == -1 ? sceneID : lastSceneID, activeScene);
            }
            lastSceneID = sceneID;
            // Mirrors the id into GameModel, which Init and Finalized both reset to -1.
            game.GameModel.LAST_SCENEID = lastSceneID;
        }
        private LSSceneLogic CreateSceneLogic(int sceneType)
        {
            LSSceneLogic target = null;
            // Each matching case creates a fresh scene logic; any type not listed leaves target
            // null.
            switch ((CopyAndSceneType)sceneType)
            {
                case CopyAndSceneType.pvm:
                case CopyAndSceneType.challenge_gold:
                case CopyAndSceneType.challenge_exp:
                case CopyAndSceneType.challenge_runninghero:
                case CopyAndSceneType.challenge_stone:
                case CopyAndSceneType.challenge_contest:
                case CopyAndSceneType.challenge_wudou:
                case CopyAndSceneType.challenge_tower:
                case CopyAndSceneType.fiveTrial:
                case CopyAndSceneType.guildChallenge:
                case CopyAndSceneType.challenge_gold_protectMonk:
                case CopyAndSceneType.abyss:
                case CopyAndSceneType.boss_war:
                    target = new LSPVMSceneLogic(game);
                    break;
                case CopyAndSceneType.pvp:
                    target = new LSPVPSceneLogic(game);
                    break;
                case CopyAndSceneType.practice:
                    target = new LSPracticeSceneLogic(game);
                    break;
                case CopyAndSceneType.moba:
                    target = new LSMobaSceneLogic(game);
                    break;
                case CopyAndSceneType.tsports:
                    target = new LSTSportsSceneLogic(game);
                    break;
                case CopyAndSceneType.free_fight:
                case CopyAndSceneType.free_fight_2v2:
                    target = new LSFreeFightSceneLogic(game);
                    break;
                case CopyAndSceneType.kof:
                case CopyAndSceneType.prelim:
                    target = new LSKofSceneLogic(game);
                    break;
                case CopyAndSceneType.team_normal:
                case CopyAndSceneType.team_elimit:
                case CopyAndSceneType.team_nightmare:
                case CopyAndSceneType.team_guild:
                case CopyAndSceneType.team_mythic:
                case CopyAndSceneType.team_mythic_elimit:
                    target = new LSTeamSceneLogic(game);
                    break;
                case CopyAndSceneType.offlinepk:
                case CopyAndSceneType.heroes_war:
                    target = new LSOfflinePkSceneLogic(game);
                    break;
                case CopyAndSceneType.promotion:
                    target = new LSPromotionSceneLogic(game);
                    break;
                case CopyAndSceneType.newbie:
                    target = new LSNewbieSceneLogic(game);
                    break;
                case CopyAndSceneType.stand_alone:
                    target = new LSStandAloneSceneLogic(game);
                    break;
            }
            return target;
        }
        private LSCopyLogic CreateCopyLogic(int copyType)
        {
            LSCopyLogic target = null;
            // Copy types map like scene types with some differences: team_classic gets
            // LSTeamCopyLogic, and team_mythic_elimit gets LSMythicTeamCopyLogic instead of the
            // team logic its scene uses. Any type not listed returns null.
            switch ((CopyAndSceneType)copyType)
            {
                case CopyAndSceneType.pvm:
                case CopyAndSceneType.challenge_gold:
                case CopyAndSceneType.challenge_exp:
                case CopyAndSceneType.challenge_runninghero:
                case CopyAndSceneType.challenge_stone:
                case CopyAndSceneType.challenge_contest:
                case CopyAndSceneType.challenge_wudou:
                case CopyAndSceneType.challenge_tower:
                case CopyAndSceneType.fiveTrial:
                case CopyAndSceneType.guildChallenge:
                case CopyAndSceneType.challenge_gold_protectMonk:
                case CopyAndSceneType.abyss:
                case CopyAndSceneType.boss_war:
                    target = new LSPVMCopyLogic(game);
                    break;
                case CopyAndSceneType.pvp:
                    target = new LSPVPCopyLogic(game);
                    break;
                case CopyAndSceneType.moba:
                    target = new LSMobaCopyLogic(game);
                    break;
                case CopyAndSceneType.tsports:
                    target = new LSTSportsCopyLogic(game);
                    break;
				case CopyAndSceneType.free_fight:
                case CopyAndSceneType.free_fight_2v2:
                    target = new LSFreeFightCopyLogic(game);
                    break;
                case CopyAndSceneType.kof:
                case CopyAndSceneType.prelim:
                    target = new LSKofCopyLogic(game);
                    break;
                case CopyAndSceneType.team_normal:
                case CopyAndSceneType.team_elimit:
                case CopyAndSceneType.team_nightmare:
                case CopyAndSceneType.team_guild:
                case CopyAndSceneType.team_mythic:
                case CopyAndSceneType.team_classic:
                    target = new LSTeamCopyLogic(game);
                    break;
                case CopyAndSceneType.offlinepk:
                case CopyAndSceneType.heroes_war:
                    target = new LSOfflinePkCopyLogic(game);
                    break;
                case CopyAndSceneType.promotion:
                    target = new LSPromotionCopyLogic(game);
                    break;
                case CopyAndSceneType.newbie:
                    target = new LSNewbieCopyLogic(game);
                    break;
                case CopyAndSceneType.stand_alone:
                    target = new LSStandAloneCopyLogic(game);
                    break;
                case CopyAndSceneType.team_mythic_elimit:
                    target = new LSMythicTeamCopyLogic(game);
                    break;
                case CopyAndSceneType.practice:
                    target = new LSPracticeCopyLogic(game);
                    break;
            }
            return target;
        }
    }
}
