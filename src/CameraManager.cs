/*
 * Default camera manager, reached through LSSingleton's factory, whose methods are all empty
 * virtual hooks: void members do nothing, Initialization returns true and the two integer queries
 * return 0. Battle and scenario code can call the targeting, shake, bound, colour and
 * screen-effect methods on it with no effect, and an overriding subclass can supply the behaviour
 * it needs.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using BattleLogic;
using GameData;
using static GameData.XplActTemplate.StructActTemplate.FrameData;
using static GameData.XplCommon;
using UnityEngine;

public class CameraManager : LSSingleton<CameraManager>
{
    public delegate void Delegate_OnUpdateCuteMode(bool isRightCute);

    public bool CameraShakeOrSlowEnable = true;

    /// <summary>
    /// Delegate field that stays null until a caller assigns or adds a handler, so invoking it
    /// without a null check would throw.
    /// </summary>
    public Delegate_OnUpdateCuteMode OnUpdateCuteMode;

    /// <summary>
    /// Reports success even though this default sets nothing up.
    /// </summary>
    public virtual bool Initialization() { return true; }

    public virtual void Update() { }

    public virtual void Destroy() { }

    public virtual void SetCameraTarget(object obj) { }

    /// <summary>
    /// Overload with a follow speed, and like the one above, the default ignores both arguments.
    /// </summary>
    public virtual void SetCameraTarget(object obj, float fCameraSpeed) { }

    public virtual void ShakeCamera(ActCameraShake data) { }

    public virtual void SetSceneColour(LColor color, int twinkleid = -1) { }

    public virtual void ChangeSceneColour(float fStart, float fEnd, float fDura) { }

    public virtual void ReSumeSceneColor() { }

    public virtual void DoCameraBlur(LVector3 vecPos, AttackBlurEffect effectData) { }

    /// <summary>
    /// If they are omitted, duration is 1 and radius is 0.3.
    /// </summary>
    public virtual void DoCameraSwirlEffect(LVector3 pos, float duration = 1f, float rad = 0.3f) { }

    public virtual void OnSplashScreen(List<SplashScreenData> spScreen) { }

    public virtual void ShowDarkEffect(bool isShow, LColor color, ActingDarkScreen darkScreen) { }

    public virtual void MakeHeroCameraWhite(bool bMakeWhite) { }

    public virtual void CalculateCameraBound(PartInfo partInfo, CopyAndSceneType seedType) { }

    public virtual void SetCameraBoundOffset(int leftOffset, int rightOffset) { }

    public virtual void ResetCameraBound() { }

    public virtual void SetBoundMode(float left, float right, bool bNow = true) { }

    public virtual void SetCuteMode(bool cuteMode) { }

    public virtual void SetPos(LVector3 vecPos) { }

    public virtual void SetTargetPos(LVector3 vecPos) { }

    public virtual void SetCamerDeltPosX(float fDeltaPos) { }

    public virtual void SetCamerPosX(float posX) { }

    public virtual void StartCamera2DShowHero() { }

    public virtual void CloseCamera2DShowHero() { }

    public virtual void SetCameraSmoothStep() { }

    /// <summary>
    /// If no id is given, cameraId is 0.
    /// </summary>
    public virtual void SetCameraParam(int cameraId = 0) { }

    public virtual void RecordCameraParam() { }

    public virtual void ResetCameraParam() { }

    public virtual void SetSceanrioCameraParam(int cameraId) { }

    public virtual void ClearCameraBoundByScenario() { }

    public virtual void ResetCameraBoundByScenario() { }

    public virtual void SetScenarioCameraTarget(object obj, float fCameraSpeed) { }

    public virtual void SetFollowCameraObject(LVector3 vecPos, float fCameraSpeed) { }

    public virtual void SetScenarioFollowCameraObject(LVector3 vecPos, float fCameraSpeed) { }

    public virtual void ClearSkillCameraControl() { }

    /// <summary>
    /// Returns 0 by default, so any caller arithmetic based on half the view width sees zero until
    /// a subclass overrides it.
    /// </summary>
    public virtual int GetHalfViewWidth() { return 0; }

    public virtual void SetEnableBoundOffset(bool enable) { }

    /// <summary>
    /// Also returns 0 by default, which callers get as a dead zone of zero width.
    /// </summary>
    public virtual int GetCameraDeadZoneX() { return 0; }

    public virtual void FreezeCameraYAxis(bool isFreeze) { }

    public virtual void SetCameraRender(bool isShow) { }

    public virtual void ShowGhostImage(GhostImage data) { }

    public virtual void ShowScreenBlackWhite(ScreenBlackWhiteFlash data) { }

    public virtual void ShowScreenColorShift(ColorShift data) { }
}
