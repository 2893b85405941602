/*
 * Maps a scenario ShowType value to the ScenarioAction subclass that performs it, constructing
 * each action with the shared LSGame. It is one static switch with no state, so every call yields
 * a new instance. Several show types share one class, and a type that matches no case yields null.
 */
using UnityEngine;
using GFramework;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Holds no state; only the static CreateScenarioAction is used.
    /// </summary>
    public class ScenarioActionFactory
    {
        /// <summary>
        /// Returns a fresh action bound to game, or null when type has no case below, so callers
        /// must check for null before starting the result.
        /// </summary>
        public static ScenarioAction CreateScenarioAction(LSGame game, GameData.ShowType type)
        {
            ScenarioAction action = null;
            switch (type)
            {
                // Both dialog show types build ScenarioAction_Dialog, which itself checks
                // nShowType to decide whether to open the narration dialog.
                case ShowType.eLogic_Dialog:
		        case ShowType.eLogic_Classics_TAB_Dialog:
                    action = new ScenarioAction_Dialog(game);
                    break;
                case ShowType.eLogic_Title:
                    action = new ScenarioAction_Title(game);
                    break;
                case ShowType.eLogic_bubbleTalk:
                    action = new ScenarioAction_bubbleTalk(game);
                    break;
                case ShowType.eLogic_PlaySound:
                    action = new ScenarioAction_PlaySound(game);
                    break;
                case ShowType.eVisual_Effect:
                    action = new ScenarioAction_Effect(game);
                    break;
                case ShowType.eLogic_CameraFocus:
                    action = new ScenarioAction_CameraFocus(game);
                    break;
                case ShowType.eLogic_PauseGame:
                    action = new ScenarioAction_PauseGame(game);
                    break;
                case ShowType.eLogic_ShowUI:
                    action = new ScenarioAction_ShowUI(game);
                    break;
                case ShowType.eLogic_CameraAnim:
                    action = new ScenarioAction_CameraAnim(game);
                    break;
                case GameData.ShowType.eLogic_CameraMove:
                    action = new ScenarioAction_CameraMove(game);
                    break;
                case GameData.ShowType.eVisual_SceneAnim:
                    action = new ScenarioAction_SceneAnim(game);
                    break;
                case GameData.ShowType.eLogic_ShowSceneBrief:
                    action = new ScenarioAction_ShowSceneBrief(game);
                    break;
                case GameData.ShowType.eLogic_HideSceneUI:
                    action = new ScenarioAction_HideSceneUI(game);
                    break;
                case GameData.ShowType.eLogic_CameraShake:
                    action = new ScenarioAction_CameraShake(game);
                    break;
                case GameData.ShowType.eLogic_ClassicsDialog:
                    action = new ScenarioAction_ClassicsDialog(game);
                    break;
				case GameData.ShowType.eLogic_ShowChangeName:
					action = new ScenarioAction_ShowChangeName(game);
					break;
				case GameData.ShowType.eLogic_RealNameAuth:
					action = new ScenarioAction_RealNameAuth(game);
					break;
		        case GameData.ShowType.eLogic_BossShow:
			        action = new ScenarioAction_BossShow(game);
			        break;
                // The black-screen action adds half of LS_FRAME_RATE ticks for each of lVector3.x
                // and z above zero, plus y times LS_FRAME_RATE divided by 10000.
                case GameData.ShowType.eLogic_BlackScreen:
                    action = new ScenarioAction_BlackScreen(game);
                    break;
                case GameData.ShowType.eVisual_SceneShow:
                    action = new ScenarioAction_SceneShow(game);
                    break;
                // These entity animation types (jump, stand, turn, idle, run, play, born, fades,
                // victory, defeat) share ScenarioAction_LSEntityAction. That class sends a
                // scenario command and waits for a matching finished callback rather than acting
                // on the type itself.
                case GameData.ShowType.eVisual_Jump:
                case GameData.ShowType.eVisual_Stand:
                case GameData.ShowType.eVisual_Turn:
                case GameData.ShowType.eVisual_Idle:
                case GameData.ShowType.eVisual_Run:
                case GameData.ShowType.eVisual_RunAct:
                case GameData.ShowType.eVisual_Play:
                case GameData.ShowType.eVisual_Born:
                case GameData.ShowType.eVisual_FadeIn:
                case GameData.ShowType.eVisual_FadeOut:
                case GameData.ShowType.eVisual_Victory:
                case GameData.ShowType.eVisual_Defeat:
                    action = new ScenarioAction_LSEntityAction(game);
                    break;
				// The pop-view type is served by ScenarioAction_GuideEvent, not by a class named
				// after it.
				case GameData.ShowType.eLogic_PopView:
					action = new ScenarioAction_GuideEvent(game);
					break;
                    
			}
            // Stays null for any ShowType without a case above.
            return action;
        }

    }
}
