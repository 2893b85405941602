/*
 * Moves a battle scene from one configured part to the next inside the lockstep update. Monster
 * kills and born batches are checked against the current part's pass conditions, and once all of
 * them hold, the scene's part ID is advanced and a part change is queued. UpdateLockstep then
 * starts the queued change, either when the delay counter fires or once a player stands in the
 * part's push gap. Starting it loads the new PartInfo, reconfigures the camera, and picks the
 * direction by comparing left walk bounds. While follow or push mode is on, the trailing walk
 * bound is pulled after the players each frame, and walk and camera bounds go to the ground-pick
 * and camera managers. Meanwhile, logic commands steer the players toward the new part until one
 * of them crosses its entry bound.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    class LSScenePartTransition : LSBase
    {
        #region 事件
        /// <summary>
		/// 当一个场景片段被战斗完成
		/// int - 战斗过的片段PartID
		/// int - 战斗过的片段batchID
		/// </summary>
		public Action<int, int> OnScenePartFinished;
        /// <summary>
		/// 当战场片段切换到下一个片段
		/// bool 是否右过场
		/// </summary>
		public Action<bool> OnSceneGotoNextPart;
        #endregion
        #region private
        /// <summary>
        /// Its SceneID and CurPartID select the PartInfo; StartToNextPart advances CurPartID before
        /// the camera and bounds change.
        /// </summary>
        private LSScene m_ActiveScene;

        /// <summary>
        /// Reloaded only in RefreshCurPartInfo, so between StartToNextPart and StartChangeNewPart
        /// it still describes the part just finished.
        /// </summary>
        private PartInfo m_CurPartInfo = null;

        /// <summary>
        /// 过场中不允许切到下一张图
        /// </summary>
        private bool m_bCanChangeNextPart = false;
        /// <summary>
        /// Cleared while a scenario event is active; a queued change then waits, with
        /// m_bCanChangeNextPart still set, until this turns back on.
        /// </summary>
        private bool EnableChangePart { get; set; }

        /// <summary>
        /// StartToNextPart resets it to delayTime when DelayChangePart is set, else to zero;
        /// UpdateBeginChangePart starts the change when its Update returns true.
        /// </summary>
        private Counter delayChangePartCounter = new Counter(0);
        private readonly int delayTime = 60;

        /// <summary>
        /// 过场行走检测左边界
        /// </summary>        
        private int m_walkBoundLeft = 0;
        /// <summary>
        /// 过场行走检测右边界
        /// </summary>        
        private int m_walkBoundRight = 0;

        /// <summary>
        /// 上一个过场信息
        /// </summary>
        private int nLastPartWalkBoundLeft = 0;
        /// <summary>
        /// Walk bounds of the part being left, saved by StartChangeNewPart before the reload; only
        /// the left one decides the direction.
        /// </summary>
        private int nLastPartWalkBoundRight = 0;


        /// <summary>
        /// True when the next part lies to the right (x grows toward the screen's left, so its left
        /// bound, the larger x, is smaller): the left walk bound is the one pulled along behind the
        /// players.
        /// </summary>
        private bool m_bRightCut = true;
        /// <summary>
        /// Set from nOpenPush == 1 at each part start, the first part included; CheckPartWalkBound
        /// pulls the trailing bound while it is set and clears it once that bound reaches its
        /// limit.
        /// </summary>
        private bool m_openPush = false;
        /// <summary>
        /// On from the start of a part change until the trailing bound reaches the new part's own
        /// bound in CheckFollowTransPart; Deactive also clears it.
        /// </summary>
        private bool m_bInTransFollowMode = false;
        /// <summary>
        /// Set at each part change; while it holds, CheckChangePartEnd steers players toward the
        /// new part, and it clears once a player has crossed the entry bound.
        /// </summary>
        private bool m_bCheckFollowModeActivePart = false;

        /// <summary>
        /// Template IDs of killed monsters, each stored once, for KillMonsterById; cleared along
        /// with the count and batch when the part passes.
        /// </summary>
        private List<int> killedMonsterIds;
        private int killedMonsterCount = 0;
        /// <summary>
        /// Latest batch reported by OtherMonsterBorn, compared for equality against a
        /// CurMonsterBatch condition.
        /// </summary>
        private int curBornBatch = 0;

        /// <summary>
        /// Static, so every instance shares it; each constructor resets it, and StartToNextPart
        /// sets it when no next part ID exists in PartDict.
        /// </summary>
        public static bool PartTransitFinished { get; set; }

        private int m_viewWidth;
        private int m_halfViewWidth;
        private int m_deadZoneX;
        private int m_modelWidth;
        private int m_cameraOffsetLeft;
        private int m_cameraOffsetRight;
        private int m_cameraOffset;
        /// <summary>
        /// False until Active. Before that, the follow and push checks do nothing and
        /// StartChangeNewPart does not move the trailing bound.
        /// </summary>
        private bool canSync;

        /// <summary>
        /// Read by StartToNextPart to pick the delay and by CheckCanPushMap. When false, a queued
        /// change starts on the first update that EnableChangePart allows.
        /// </summary>
        public bool DelayChangePart { get; set; }
        #endregion

        /// <summary>
        /// m_ActiveScene must be assigned before CheckStartFirstPart, which reads its SceneID and
        /// CurPartID and throws if no PartInfo matches.
        /// </summary>
        public LSScenePartTransition(LSGame game, int sceneID, LSScene activeScene, bool bForcePushMap = false) : base(game)
        {
            PartTransitFinished = false;
            DelayChangePart = false;
            canSync = false;
            curBornBatch = 0;
            killedMonsterCount = 0;
            killedMonsterIds = new List<int>();
            m_ActiveScene = activeScene;
            CheckStartFirstPart();
            // The camera's cute-mode event recomputes the camera bound; Deactive removes this
            // subscription.
            LSSingleton<CameraManager>.Instance.OnUpdateCuteMode += OnUpdateCuteMode;

            RegisterMsg<bool>((int)DgMsgID.EventScenarioActiveState, OnEventScenarioActive);
            RegisterMsg<LSEntity, LSEntity, DeadType>((int)DgMsgID.MonsterKilled, OnMonsterKilled);
            this.AddListener<int>(DgMsgID.OtherMonsterBorn, OnMonsterBornBatch);
        }

        public void Active()
        {
            canSync = true;
        }

        public void Deactive()
        {
            m_bInTransFollowMode = false;
            m_bCheckFollowModeActivePart = false;
            LSSingleton<CameraManager>.Instance.OnUpdateCuteMode -= OnUpdateCuteMode;
            this.RemoveListener<int>(DgMsgID.OtherMonsterBorn, OnMonsterBornBatch);
        }

        #region Lockstep
        /// <summary>
        /// The change is started before following, so a part change begun this frame has its
        /// trailing bound pulled in the same frame.
        /// </summary>
        public void UpdateLockstep()
        {
            UpdateBeginChangePart();
            UpdateFollowTransPart();

        }

        private void UpdateBeginChangePart()
        {
            if (EnableChangePart && m_bCanChangeNextPart)
            {
                // Update runs every frame the change is pending; the push-map check runs only when
                // Update returns false, and either one alone starts the change.
                if (delayChangePartCounter.Update() || CheckCanPushMap())
                {
                    StartChangeNewPart();
                    // Cleared after starting so the change begins only once per StartToNextPart.
                    m_bCanChangeNextPart = false;
                }
            }
        }
        /// <summary>
        /// Follow mode runs first, then push mode, then the crossing check, all against the same
        /// player positions.
        /// </summary>
        private void UpdateFollowTransPart()
        {
            CheckFollowTransPart();
            CheckPartWalkBound();
            CheckChangePartEnd();
        }

        private void RefreshCurPartInfo()
        {
            m_CurPartInfo = DataLayer.Instance.sceneConfigData.GetPartInfo(m_ActiveScene.SceneID, m_ActiveScene.CurPartID);
            m_ActiveScene.SceneVisual.SetPartInfo(m_CurPartInfo);

            // A missing part throws here, so no caller goes on to compute bounds from a null
            // PartInfo.
            if (m_CurPartInfo == null)
            {
                string msg = string.Format("找不到过场数据 SceneID:{0} PartID: {1}", m_ActiveScene.SceneID, m_ActiveScene.CurPartID);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Caches the half view width and the part's camera offsets that every bound formula reads,
        /// so it must run after RefreshCurPartInfo and before any bound is computed; m_modelWidth
        /// is 5000 for every part.
        /// </summary>
        private void GetCameraParam()
        {
            m_halfViewWidth = LSSingleton<CameraManager>.Instance.GetHalfViewWidth();
            m_viewWidth = m_halfViewWidth * 2;
            m_deadZoneX = LSSingleton<CameraManager>.Instance.GetCameraDeadZoneX();//入口点走出的范围
            m_cameraOffsetLeft = m_CurPartInfo.nCameraLeftOffset;//挂载点对应不同场景图片的左边距
            m_cameraOffsetRight = m_CurPartInfo.nCameraRightOffset;//挂载点对应不同场景图片的右边距
            m_modelWidth = 5000;//跟单位模型的尺寸有关
            m_cameraOffset = m_cameraOffsetLeft + m_cameraOffsetRight;
        }

        /// <summary>
        /// Left bound trailing the leftmost player (the largest x) by half a camera width less the
        /// margins. With CAMERA_WIDTH_HALF = 1, offsetLeft 2000 and x 30000: 30000 + 10000 - 2000 - 5000 = 33000.
        /// </summary>
        private int GetWalkBoundLeft()
        {
            // With no players the 999999 sentinel makes this bound very large, so the follow and
            // push checks, which only lower the left bound, never move it.
            long nPlayerLeft = GetPlayerPositionClosestLeft();
            //允许向右移走的最大位置时的左边界
            int nLeft = (int)nPlayerLeft + 10000 * LSDefine.CAMERA_WIDTH_HALF - m_cameraOffsetLeft - m_modelWidth;

            return nLeft;
        }

        /// <summary>
        /// Furthest the left bound may be pulled in a rightward cut. With CAMERA_WIDTH = 2,
        /// nWalkBoundRight 10000 and offsets 2000 and 3000: 10000 + 20000 - 5000 - 10000 = 15000.
        /// </summary>
        private int GetWalkBoundLeftFix()
        {
            return m_CurPartInfo.nWalkBoundRight + 10000 * LSDefine.CAMERA_WIDTH - m_cameraOffset - m_modelWidth * 2;
        }

        /// <summary>
        /// Mirror of GetWalkBoundLeft for a leftward cut: it trails the rightmost player (the
        /// smallest x), subtracts half a camera width and adds the right offset and the model width.
        /// </summary>
        private int GetWalkBoundRight()
        {
            // With no players the -999999 sentinel makes this bound very small, so a right bound
            // that only grows is never pulled.
            long nPlayerRight = GetPlayerPositionClosestRight();
            //允许向左移走的最大位置时的右边界
            int nRight = (int)nPlayerRight - 10000 * LSDefine.CAMERA_WIDTH_HALF + m_cameraOffsetRight + m_modelWidth;
            return nRight;
        }

        /// <summary>
        /// Mirror limit for a leftward cut: it starts from the new part's left bound, subtracts a
        /// full camera width, and adds both offsets and two model widths.
        /// </summary>
        private int GetWalkBoundRightFix()
        {
            return m_CurPartInfo.nWalkBoundLeft - 10000 * LSDefine.CAMERA_WIDTH + m_cameraOffset + m_modelWidth * 2;
        }

        /// <summary>
        /// Here the offset and model width undo those subtracted in GetWalkBoundLeft, so if
        /// m_halfViewWidth equals 10000 * CAMERA_WIDTH_HALF, the camera bound is the leftmost
        /// player's x.
        /// </summary>
        private int GetCameraBoundLeft()
        {
            return m_walkBoundLeft - m_halfViewWidth + m_cameraOffsetLeft + m_modelWidth;
        }

        /// <summary>
        /// Mirror of GetCameraBoundLeft, undoing the terms added in GetWalkBoundRight.
        /// </summary>
        private int GetCameraBoundRight()
        {
            return m_walkBoundRight + m_halfViewWidth - m_cameraOffsetRight - m_modelWidth;
        }

        /// <summary>
        /// Applies the first part without follow mode: both walk bounds come straight from the
        /// config, and the direction is judged from the next part since there is no previous one.
        /// </summary>
        private void CheckStartFirstPart()
        {
            RefreshCurPartInfo();
            EnableChangePart = true;

            m_walkBoundLeft = m_CurPartInfo.nWalkBoundLeft;
            m_walkBoundRight = m_CurPartInfo.nWalkBoundRight;
            m_openPush = m_CurPartInfo.nOpenPush == 1;
            // Must follow RefreshCurPartInfo, since it compares against m_CurPartInfo.
            m_bRightCut = CheckFirstPartRight();
            //剪切
            CameraManager camera = LSSingleton<CameraManager>.Instance;
            camera.SetCameraParam(m_CurPartInfo.nCameraParamConfigId);
            camera.SetCameraBoundOffset(m_CurPartInfo.nCameraLeftOffset, m_CurPartInfo.nCameraRightOffset);
            camera.CalculateCameraBound(m_CurPartInfo, game.seedType);
            // Runs after the camera calls and before RefreshWalkBound and RefreshCameraBound,
            // which read the cached widths and offsets.
            GetCameraParam();
            camera.RecordCameraParam();
            //向右限制了新的入口边界，同时保证其他位置的位移   
            RefreshWalkBound();
            // The opening part passes isNow true; part changes pass false.
            RefreshCameraBound(true);
            Refresh3DAudio();
        }

        //刷新3Daudio过场播控
        public void Refresh3DAudio()
        {
            m_ActiveScene.SceneVisual.Play3DAudio();
        }

        /// <summary>
        /// Example: current left bound 30000 and next 20000 gives true; a next bound of 40000, or
        /// no next part, gives false. With one part or none in PartDict it stays true.
        /// </summary>
        private bool CheckFirstPartRight()
        {
            bool bRightCut = true;
            //因为是开场第一个过场，对于配置问题这边进行兼容,兼容一下PartID为0的情况
            if (game.CurScene.PartDict.Count > 1)
            {
                //比较切换到的下个场景边界是在右边还是左边
                PartInfo nextPartInfo = DataLayer.Instance.sceneConfigData.GetPartInfo(game.CurScene.SceneID, m_CurPartInfo.nPartID + 1);
                if (nextPartInfo != null && m_CurPartInfo.nWalkBoundLeft > nextPartInfo.nWalkBoundLeft)
                {
                    bRightCut = true;
                }
                else
                {
                    bRightCut = false;
                }

            }
            return bRightCut;

        }

        private void StartChangeNewPart()
        {
            // Saved before the reload overwrites m_CurPartInfo.
            nLastPartWalkBoundLeft = m_CurPartInfo.nWalkBoundLeft;
            nLastPartWalkBoundRight = m_CurPartInfo.nWalkBoundRight;
            RefreshCurPartInfo();
            m_openPush = m_CurPartInfo.nOpenPush == 1;
            m_bRightCut = true;

            //剪切
            CameraManager camera = LSSingleton<CameraManager>.Instance;
            //先切镜头
            camera.SetCameraParam(m_CurPartInfo.nCameraParamConfigId);
            camera.SetCameraBoundOffset(m_CurPartInfo.nCameraLeftOffset, m_CurPartInfo.nCameraRightOffset);
            camera.CalculateCameraBound(m_CurPartInfo, game.seedType);
            GetCameraParam();
            // A smaller left bound means the new part lies to the right: the left bound follows the
            // players and the right bound jumps at once to the new part's exit.
            if (m_CurPartInfo.nWalkBoundLeft < nLastPartWalkBoundLeft)
            {
                m_bRightCut = true;
                m_bInTransFollowMode = true;
                m_bCheckFollowModeActivePart = true;
                long walkBoundLeft = GetWalkBoundLeft(); //跟着玩家，可以靠近下个场景的最大边界
                if (canSync)
                {
                    // The left bound only moves if the players' bound is below it, and never past
                    // the limit in one jump. Example: bound 40000, computed 12000, limit 15000
                    // gives 15000.
                    if (m_walkBoundLeft > walkBoundLeft)
                    {
                        //至多跟到下个场景的边界
                        m_walkBoundLeft = (int)Math.Max(walkBoundLeft, GetWalkBoundLeftFix());
                    }
                }
                //限制了新的入口边界，保证其他位置的位移，其实没改变过右边界出口，换过场，只能把方向锁住
                m_walkBoundRight = m_CurPartInfo.nWalkBoundRight;
            }
            else
            {
                // An equal left bound also takes this leftward branch.
                m_bRightCut = false;
                m_bInTransFollowMode = true;
                m_bCheckFollowModeActivePart = true;
                long walkBoundRight = GetWalkBoundRight(); //跟着玩家，可以靠近下个场景的最大边界
                if (canSync)
                {
                    // Mirror example: bound 5000, computed 30000, limit 25000 gives 25000.
                    if (m_walkBoundRight < walkBoundRight)
                    {
                        // Mirror clamp for a leftward move, using GetWalkBoundRightFix as the
                        // limit.
                        m_walkBoundRight = (int)Math.Min(walkBoundRight, GetWalkBoundRightFix());
                    }
                }

                // The leading bound jumps straight to the new part's left bound.
                m_walkBoundLeft = m_CurPartInfo.nWalkBoundLeft;
            }



            camera.RecordCameraParam();
            //向右限制了新的入口边界，同时保证其他位置的位移               
            RefreshWalkBound();
            // Not applied at once, unlike the opening part.
            RefreshCameraBound(false);
            //设置卡通模式动画
            LSSingleton<CameraManager>.Instance.SetCuteMode(true);
            Refresh3DAudio();
        }


        /// <summary>
        /// Ratchet: the trailing bound only moves toward the new part (left down, right up). Once
        /// it reaches the part's own bound, it snaps there, AutoControlJump is broadcast with the
        /// part ID, follow mode ends and cute mode is switched off.
        /// </summary>
        private void CheckFollowTransPart()
        {
            if (m_bInTransFollowMode && canSync)
            {
                if (m_bRightCut)
                {
                    long walkBoundLeft = GetWalkBoundLeft();//跟着玩家，可以靠近下个场景的最大边界
                    if (m_walkBoundLeft > walkBoundLeft)
                    {
                        m_walkBoundLeft = (int)walkBoundLeft;
                        // Example: part left bound 20000 and computed 18000 snaps the bound to
                        // 20000.
                        if (m_walkBoundLeft <= m_CurPartInfo.nWalkBoundLeft)
                        {
                            game.GameMessenger.Broadcast((int)DgMsgID.AutoControlJump, m_CurPartInfo.nPartID);
                            m_walkBoundLeft = m_CurPartInfo.nWalkBoundLeft;
                            m_bInTransFollowMode = false; //跟到位了就不跟了
                            LSSingleton<CameraManager>.Instance.SetCuteMode(false);
                        }
                    }
                }
                else
                {
                    long walkBoundRight = GetWalkBoundRight();//跟着玩家，可以靠近下个场景的最大边界
                    if (m_walkBoundRight < walkBoundRight)
                    {
                        m_walkBoundRight = (int)walkBoundRight;
                        if (m_walkBoundRight >= m_CurPartInfo.nWalkBoundRight)
                        {
                            game.GameMessenger.Broadcast((int)DgMsgID.AutoControlJump, m_CurPartInfo.nPartID);
                            m_walkBoundRight = m_CurPartInfo.nWalkBoundRight;
                            m_bInTransFollowMode = false; //跟到位了就不跟了
                            LSSingleton<CameraManager>.Instance.SetCuteMode(false);
                        }
                    }
                }

                // Sent every frame that follow mode is on, even when unchanged, with the camera
                // bound applied at once.
                RefreshWalkBound();
                RefreshCameraBound();
            }
        }


        /// <summary>
        /// Same ratchet for parts with push enabled, but the limit is the GetWalkBoundLeftFix or
        /// GetWalkBoundRightFix value. It runs independently of follow mode, and both can move the
        /// same bound in one frame.
        /// </summary>
        private void CheckPartWalkBound()
        {
            if (m_openPush && canSync)//推镜头
            {
                if (m_bRightCut)
                {
                    long walkBoundLeft = GetWalkBoundLeft();//跟着玩家，可以靠近下个场景的最大边界
                    if (m_walkBoundLeft > walkBoundLeft)
                    {
                        m_walkBoundLeft = (int)walkBoundLeft;
                        long walkBoundLeftFix1 = GetWalkBoundLeftFix();
                        if (m_walkBoundLeft <= walkBoundLeftFix1)
                        {
                            game.GameMessenger.Broadcast((int)DgMsgID.AutoControlJump, m_CurPartInfo.nPartID);
                            m_walkBoundLeft = (int)walkBoundLeftFix1;
                            m_openPush = false;
                        }
                    }
                }
                else
                {
                    long walkBoundRight = GetWalkBoundRight();//跟着玩家，可以靠近下个场景的最大边界
                    if (m_walkBoundRight < walkBoundRight)
                    {
                        m_walkBoundRight = (int)walkBoundRight;
                        long walkBoundRightFix1 = GetWalkBoundRightFix();
                        if (m_walkBoundRight >= walkBoundRightFix1)
                        {
                            game.GameMessenger.Broadcast((int)DgMsgID.AutoControlJump, m_CurPartInfo.nPartID);
                            m_walkBoundRight = (int)walkBoundRightFix1;
                            m_openPush = false;
                        }
                    }
                }

                RefreshWalkBound();
                RefreshCameraBound();
            }
        }

        /// <summary>
        /// Called after every change to either bound so ground picking and the camera stay in step.
        /// </summary>
        private void RefreshWalkBound()
        {
            game.GroundPickManager.SetBoundVCute((int)m_walkBoundLeft, (int)m_walkBoundRight);
        }

        private void RefreshCameraBound(bool isNow = true)
        {
            long cameraBoundLeft = GetCameraBoundLeft();
            long cameraBoundRight = GetCameraBoundRight();
            LSSingleton<CameraManager>.Instance.SetBoundMode((int)cameraBoundLeft, (int)cameraBoundRight, isNow);
        }

        /// <summary>
        /// Example: gap (10000, 20000) matches a player at 15000 but not at 10000 or 25000. A gap
        /// whose x exceeds its y matches no one, leaving only the counter.
        /// </summary>
        private bool CheckCanPushMap()
        {
            if (!DelayChangePart) return true;//不需要等待
            int left = (int)m_CurPartInfo.vecPushMapGap.x;
            int right = (int)m_CurPartInfo.vecPushMapGap.y;
            if (left == right) return true;//不需要等待
            List<LSEntity> playerArray = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < playerArray.Count; i++)
            {
                int x = (int)playerArray[i].Transform.Pos.x;
                if (x > left && x < right)//处于等待区间
                    return true;
            }
            return false;
        }

        //试炼场入口卡片切过场的时候直接使用
        public void CheckStartToNextPart()
        {
            // Broadcasts ScenePartSwitch first, then advances exactly as when the pass conditions
            // are met.
            Broadcast((int)DgMsgID.ScenePartSwitch, m_ActiveScene.CurPartID);

            StartToNextPart();
        }

        /// <summary>
        /// Only advances the part ID and queues the change; camera and bounds wait for
        /// StartChangeNewPart. OnSceneGotoNextPart receives the direction of the part just
        /// finished, since m_bRightCut is updated later.
        /// </summary>
        private void StartToNextPart()
        {
            Broadcast((int)DgMsgID.ScenePartFinished, m_ActiveScene.CurPartID);
            int partID = m_ActiveScene.CurPartID + 1;
            if (m_ActiveScene.PartDict.ContainsKey(partID))
            {
                m_ActiveScene.CurPartID = partID;
                m_ActiveScene.ScenePartActiveAccTime = 0; //可靠帧
                m_bCanChangeNextPart = true;
                if (DelayChangePart)
                {
                    delayChangePartCounter.Reset(delayTime);

                }
                else
                {
                    delayChangePartCounter.Reset(0);
                }

                if (OnSceneGotoNextPart != null)
                {
                    OnSceneGotoNextPart(m_bRightCut);
                }
            }
            else
            {
                // No next part: only the static flag is set and nothing is queued.
                PartTransitFinished = true;
            }
        }

        private void CheckChangePartEnd()
        {
            if (m_bCheckFollowModeActivePart)//如果当前中途第0位玩家离下个场景出生点的位置没有超过500个单位，模拟逻辑
            {
                //增加辅助人类单位为激活状态,如果不做检查会有残留装备留在原位
                List<LSEntity> playerArray = game.Main_EntityWorld.EntityCollection.Player;
                int iPartnerBorn = 0;
                for (int i = 0; i < playerArray.Count; i++)
                {
                    if (m_bRightCut)
                    {
                        // A player still before the new part has x above its left bound; the first
                        // player at or past it ends the check, and the flag left false stops later
                        // frames.
                        m_bCheckFollowModeActivePart = playerArray[i].Transform.Pos.x > m_CurPartInfo.nWalkBoundLeft;
                        // Example: nWalkBoundRight 5000 targets x 6000.
                        iPartnerBorn = m_CurPartInfo.nWalkBoundRight + 1000;
                    }
                    else
                    {
                        m_bCheckFollowModeActivePart = playerArray[i].Transform.Pos.x < m_CurPartInfo.nWalkBoundRight;
                        iPartnerBorn = m_CurPartInfo.nWalkBoundLeft - 1000;
                    }
                    if (!m_bCheckFollowModeActivePart)
                    {
                        ChangePartFinished();
                        break;
                    }
                    //每个玩家都要处理
                    LogicCommand logicCommand = new LogicCommand();
                    logicCommand.args = new object[] { playerArray[i].BuddyID, iPartnerBorn };
                    // Each player not yet across gets a command for the next frame, repeated every
                    // frame until someone crosses; with no players the flag never clears.
                    logicCommand.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;//下一帧执行
                    logicCommand.onCallback = OnLogicCommand_SetNextPartPos;
                    game.ProcessGameMsg(null, (int)DgMsgID.LBLogicCommand_BySelf, logicCommand);
                }
            }
        }

        /// <summary>
        /// 换组队的其他玩家一起过场
        /// </summary>
        /// <param name="entityWorld"></param>
        /// <param name="args"></param>
        public void OnLogicCommand_SetNextPartPos(LSEntityWorld entityWorld, object[] args = null)
        {
            // Unpacks the buddy ID and target x packed by CheckChangePartEnd; only x changes, y
            // and z stay the entity's own.
            if (args == null) return;
            long buddyID = (long)args[0];
            int iPartnerBorn = (int)args[1];
            LSEntity entity = entityWorld.EntityCollection.GetPlayer(buddyID);
            //第一关的出生点在入口点右前方一点点
            entity.AISystem.SetNextPartPos(new LSVector(iPartnerBorn, entity.Transform.Pos.y, entity.Transform.Pos.z));
        }

        private void ChangePartFinished()
        {
            game.CurScene.SceneVisual.PlaySceneBGM();
            if (OnScenePartFinished != null)
            {
                // Reports the part ID already advanced by StartToNextPart, with the scene's
                // current batch.
                OnScenePartFinished(m_ActiveScene.CurPartID, m_ActiveScene.CurBatchID);
            }
        }

        #region 过场完成条件检查（限时生存需求）
        /// <summary>
        /// 检查过场通关条件
        /// </summary>
        private void CheckPartPassCondition()
        {
            if (m_CurPartInfo != null)
            {
                // Counts satisfied entries and advances only when the count equals the number of
                // entries, so every condition must hold. Unknown keys never count, and a part with
                // no conditions never advances here.
                if (m_CurPartInfo.PassConditions != null && m_CurPartInfo.PassConditions.Count > 0)
                {
                    int ToActivateCondition = 0;
                    foreach (KeyValuePair<int, int> p in m_CurPartInfo.PassConditions)
                    {
                        switch (p.Key)
                        {
                            case (int)PartPassCondition.KillMonster:
                                {
                                    // Example: {KillMonster: 5, CurMonsterBatch: 2} passes once
                                    // five kills are counted and the latest batch is 2.
                                    if (killedMonsterCount >= p.Value)
                                    {
                                        ToActivateCondition++;
                                    }
                                    break;
                                }
                            case (int)PartPassCondition.KillMonsterById:
                                {
                                    if (killedMonsterIds.Contains(p.Value))
                                    {
                                        ToActivateCondition++;
                                    }
                                    break;
                                }
                            case (int)PartPassCondition.CurMonsterBatch:
                                {
                                    if (curBornBatch == p.Value)
                                    {
                                        ToActivateCondition++;
                                    }
                                    break;
                                }
                        }
                    }

                    // Counters reset after the advance, but m_CurPartInfo names the finished part
                    // until StartChangeNewPart reloads it, so events before that are checked
                    // against its conditions.
                    if (ToActivateCondition == m_CurPartInfo.PassConditions.Count)
                    {
                        StartToNextPart();
                        killedMonsterIds.Clear();
                        killedMonsterCount = 0;
                        curBornBatch = 0;
                    }
                }

            }
        }

        private void OnMonsterKilled(LSEntity eMonster, LSEntity attacker, DeadType type = DeadType.Null)
        {
            int templateID = eMonster.TemplateID;
            // Every kill counts, the same template included, while each template ID is stored
            // once.
            killedMonsterCount++;
            if (!killedMonsterIds.Contains(templateID))
            {
                killedMonsterIds.Add(templateID);
            }

            CheckPartPassCondition();
            SetDoEventReturnFlag(false);
        }

        private void OnMonsterBornBatch(int batch)
        {
            // Only the latest batch is kept; earlier batch numbers are overwritten.
            curBornBatch = batch;
            CheckPartPassCondition();
            SetDoEventReturnFlag(false);
        }
        #endregion

        /// <summary>
        /// The direction argument is ignored; the camera bound is recomputed from the current walk
        /// bounds and not applied at once.
        /// </summary>
        public void OnUpdateCuteMode(bool isRightCute)
        {
            RefreshCameraBound(false);
        }

        /// <summary>
        /// Only gates the start of a queued change in UpdateBeginChangePart; follow, push and
        /// crossing checks keep running during the scenario.
        /// </summary>
        public void OnEventScenarioActive(bool active)
        {
            //抽卡粘连坏问题，抽卡的时候让出口点不动了
            //在剧情中不能卡路，随玩家位置
            //剧情期间不能卡路的主要原因是，剧情未完成流程会黑屏，若卡死在图的某个位置时，玩家看不到人物。
            //经过很多角度的思考，剧情中修复表现坏点的问题，改变游戏rule，会带来其他bug，持续观察卡路bug。
            EnableChangePart = !active; // active > false; !active > true;

            //屏蔽网络消息
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// The largest player x: x grows toward the screen's left, so this is the player closest to
        /// the left. With no players it returns 999999.
        /// </summary>
        private long GetPlayerPositionClosestLeft()
        {
            long playerPosition = 999999;
            List<LSEntity> entityArray = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < entityArray.Count; i++)
            {
                long entityPos = entityArray[i].Transform.Pos.x;

                if (i == 0)
                {
                    playerPosition = entityPos;
                }
                else
                {
                    playerPosition = entityPos > playerPosition ? entityPos : playerPosition;
                }
            }
            return playerPosition;
        }

        /// <summary>
        /// The smallest player x, the player closest to the right. With no players it returns -999999.
        /// </summary>
        private long GetPlayerPositionClosestRight()
        {
            long playerPosition = -999999;
            List<LSEntity> entityArray = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < entityArray.Count; i++)
            {
                long entityPos = entityArray[i].Transform.Pos.x;

                if (i == 0)
                {
                    playerPosition = entityPos;
                }
                else
                {
                    playerPosition = playerPosition > entityPos ? entityPos : playerPosition;
                }
            }
            return playerPosition;
        }
        #endregion
    }
}
