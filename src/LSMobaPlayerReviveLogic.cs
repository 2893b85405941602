
namespace BattleLogic
{
    /// <summary>
    /// Moba 3v3 玩家复活逻辑
    /// </summary>
    internal class LSMobaPlayerReviveLogic : LSBase
    {
        /// <summary>
        /// 停止复活(Moba 3v3 游戏结束时调用)
        /// </summary>
        public bool StopRevive { get { return isStopRevive; } set { isStopRevive = value; } }
        bool isStopRevive = false;

        /// <summary>
        /// Listens for every death message; this handler ignores dead entities without a
        /// revive component.
        /// </summary>
        public LSMobaPlayerReviveLogic(LSGame game) : base(game)
        {
            RegisterMsg<LSEntity,LSEntity>(eMsgID.eMsg_FUNC_GAMEPLAY_ENTITY_DIED, OnPlayerEntityDead);
        }

        /// <summary>
        /// 玩家实体级死亡
        /// </summary>
        public void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            // Once the game has ended no new countdown starts, but the message is still handled.
            if (!StopRevive && deadEntity.PlayerReviveComp != null)
            {
                deadEntity.PlayerReviveComp.StartReviveCountdown();
                //显示UI界面
                LSDelegate_Moba gameDelegate = game.GameDelegate as LSDelegate_Moba;
                // Only the local player's death opens the revive panel. The camera target is
                // cleared then, and only if a panel handler is set.
                if (deadEntity.IsLocalPlayer && gameDelegate.OnShowMobaPlayerRevivePanel != null)
                {
                    gameDelegate.OnShowMobaPlayerRevivePanel(deadEntity.PlayerReviveComp.GetReviveWaitTime());
                    LSSingleton<CameraManager>.Instance.SetCameraTarget(null);
                }
            }
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// 小伙伴实体级复活时刷新
        /// </summary>
        public void OnBuddyRevive(LSEntity reviver)
        {
            
        }

        public void UpdateLockstep()
        {
            
        }
    }
}
