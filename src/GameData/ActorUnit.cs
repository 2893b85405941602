using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// One action of a scenario: who acts (actor type and id), what is shown (nShowType, a
    /// ShowType value, with its id or text in nShowID), and the positions, camera and scene
    /// animation settings of that action.
    /// </summary>
    public class ActorUnit
    {
        public int nActorType;
        public int nActorID;
        public int nShowType;
        /// <summary>The shown id or text: an acting, dialog id, UI name, title, ...</summary>
        public string nShowID;
        /// <summary>0 and 1 pick how the show applies (per action type).</summary>
        public int nShowSet;
        public bool bAutoEnd;
        /// <summary>Seconds before the action starts.</summary>
        public float fDelayTime;
        /// <summary>The start position is where the actor already is.</summary>
        public bool bDyPos;
        public LSVector vecBeginPos;
        public LSVector vecEndPos;
        public List<stShowLooseData> showlist = new List<stShowLooseData>();
        public bool showEffect;
        public string strShowUIParam;
        public string sprAtlas;
        public string sprIcon;
        /// <summary>Black screen: x &gt; 0 fades in, z &gt; 0 fades out.</summary>
        public LVector3 lVector3;
        public CameraOpType OpType;
        public bool bIsCameraBound;
        public float fCameraMoveSpeed;
        public LVector3 vecCameraFollowPos;
        public XplCommon.ActCameraShake cameraShakeParam;
        public string strResName;
        public string strAniName;
        public bool bIsNeedHeroMove;
        public bool bIsNeedDelete;
        public bool bIsNeedCameraNotFollow;
    }
}
