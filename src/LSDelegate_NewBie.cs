/*
 * Callback slots for the newbie stage flow, added on top of LSGameDelegate. The newbie scene
 * states cast game.GameDelegate to this type and invoke a slot only when it is non-null, so an
 * unassigned slot simply skips that notification.
 */
namespace BattleLogic
{
    public class LSDelegate_NewBie : LSGameDelegate
    {
        public System.Action OnNewbie_ShowCopyName;                 //显示副本信息
        public System.Action OnNewbie_CopyNameEnd;                  //副本信息结束
        public System.Action OnNewbie_BeginBoatHitScenario;         //播放顿海船剧情
        public System.Action OnNewbie_StartSceneAnimation;          //播放场景动画
        public System.Action OnNewbie_EndSceneAnimation;            //结束场景动画
        public System.Action OnNewbie_OnEnterRoomLoadingState;      //进入加载顿海船场景

        public System.Action OnNewbie_GoToNextScene;                //去下个场景
        public System.Action OnNewbie_StageOk;                      //舞台结束

        public LSDelegate_NewBie()
        {
        }
    }
}
