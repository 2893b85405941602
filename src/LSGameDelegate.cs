/*
 * Holds the battle's callback slots as public delegate fields. There is one slot per event,
 * covering lockstep updates, scene loading and activation, scenario steps, the fight clock, fight
 * results, quit buttons and playback. Each field is null until a handler is assigned, and invoking
 * an unassigned one throws NullReferenceException, so callers check before raising. Assigning with
 * = replaces any earlier handler, while += chains handlers in order. The subclasses shown add
 * nothing, so they share these same slots.
 */
using System;
using BattleLogic;
using GameData;

namespace BattleLogic
{
    public class LSGameDelegate
    {
        /// <summary>
        /// Receives the frame index of each lockstep step.
        /// </summary>
        public LSGameDelegate.Delegate_OnUpdateLockstep OnUpdateLockstep;

        /// <summary>
        /// Receives the game-over result.
        /// </summary>
        public LSGameDelegate.Delegate_GameOver OnGameOver;

        public Action OnReqStartLoadingCurtain;

        /// <summary>
        /// Receives the ID of the scene to load.
        /// </summary>
        public LSGameDelegate.Delegate_OnRequestLoadScene OnRequestLoadScene;

        public LSGameDelegate.Delegate_OnUnLoadScene OnUnLoadScene;

        public Action OnEverybodySceneLoadFinish;

        public Action<int, LSScene> OnSceneActived;

        public Action OnReqShowFightContrlUI;

        public Action OnReqShowFightHeadUI;

        public Action OnReqHideFightHeadUI;

        public Action OnReqShowRoomLoadingUI;

        public Action OnReqHideRoomLoadingUI;

        public Action<bool> OnReqStartFightCountDown;

        public Action OnHideAllPanel;

        public Action OnRefreshPlayerEnter;

        public Action OnAllNpcLoadFinish;

        public Action<int, int> OnStartScenarioTrigger;

        public Action OnStopScenarioTrigger;

        public Action<bool> OnScenarioActive;

        public Action<int> OnScenarioSwitchScene;

        public Action<GameData.Command> OnScenarioCommand;

        public Action<int, int> OnReqShowCopyName;

        public Action<int, byte, byte, byte> OnScenarioActionFinished;

        public Action<int, byte, byte, byte> OnScenarioActionCreate;

        public Action<int, byte, byte, byte> OnScenarioActionCmdRecv;

        public Action OnScenarioForceEnd;

        public Action OnBeginFightClock;

        public Action OnEndFightClock;

        public Action<LSEntityWorld, sFightResult> OnHandleFightResult;

        public Action OnBtnFailedUIQuitGame;

        public Action OnBtnRewardUIQuitGame;

        public Action OnBtnQuitGame;

        public Action OnGameOverShowRewardUI;

        public Action<int, bool, bool> OnPlayerContantDroped;

        public Action OnServerPushGameOver;

        public Action<bool> OnPauseUpdate;

        public Action<bool> OnSwitchScene;

        public Action OnSwitchSceneReportGameStatus;

        public Action OnSceneLoadFinishSelf;

        public Action<LSEntity, int> OnSomeOneUseCopyItemOk;

        public Action<int> OnSpawnedDropedItem;

        public Action<LSEntity> OnEverybuddyRevive;

        public Action OnPlaybackVideoAgain;

        public Action OnShowUIVideoPVPSettlementPanel;

        public Action OnJoinVoiceRoom;


        /// <summary>
        /// Named delegate types used by the four slots whose signatures are not plain Action.
        /// </summary>
        public delegate void Delegate_OnUpdateLockstep(int frameIndex);

        public delegate void Delegate_GameOver(LSGame.GameOverResult result);

        public delegate void Delegate_OnRequestLoadScene(int nSceneID);

        public delegate void Delegate_OnUnLoadScene();
    }
}
