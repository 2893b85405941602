using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// What an entity is created from: template, ids, camp, placement (position, rotation, scale),
    /// how it enters and leaves, what wakes or kills it, and the item it carries when it is a drop.
    /// </summary>
    public class ObjInfo
    {
        public int nTemplateID;
        /// <summary>Placement kind in a stage (1 and 2 are preloaded as monsters and pits).</summary>
        public int nType;
        public int nObjID;
        public long nNetID;
        public long nPlayerGuid;
        public eCampKind eMyCamp;
        public LSVector vecPos;
        public LSVector vecRotaion;
        /// <summary>Placement scale, 10000 a unit on each axis; one made in code without a scale (a missile without m_oScale, …) keeps its model's size.</summary>
        public LSVector vecScale = LSVector.One;
        public bool bRotation;
        public bool bScale;
        public bool bFaceRight;
        public bool bNeedKilled;
        public int nMinDiff;
        public int nMaxDiff;
        public int nKeepWhileSwitchPartNum;
        public int colorSeq;
        public EntityGroupInfo cEntityGroupData;
        /// <summary>Ids of the entities whose death wakes this one.</summary>
        public List<long> awakeParam;
        /// <summary>Ids of the entities whose deaths kill this one.</summary>
        public List<long> deadParam;
        public List<BornParam> bornParam;
        public List<BornParam> listBornParam;
        public List<BornParam> listLeaveParam;
        public BornParamEventCollection eventCollection;
        public JumpPointParam jumpPointParam;
        public LocationDropParam locationDropParam;
        public ItemData itemData;
        public int nPicker;
        public string strCustom;
        public string strExtenAction = "";
        public string strSummonDeadEvent;
        public int intSummonDeadRemoveBuff;
        public int triggerSkillID;
        public bool isAdsorb;
        public bool isSoliderMatrix;
        public bool isLockPath;
        public int lockPathSpeed;
        public LSVector pushMoveLimitMin;
        public LSVector pushMoveLimitMax;

        /// <summary>Copies other's values; config parts (params, events, group) are shared.</summary>
        public void Overwrite(ObjInfo other)
        {
            nTemplateID = other.nTemplateID;
            nType = other.nType;
            nObjID = other.nObjID;
            nNetID = other.nNetID;
            nPlayerGuid = other.nPlayerGuid;
            eMyCamp = other.eMyCamp;
            vecPos = other.vecPos;
            vecRotaion = other.vecRotaion;
            vecScale = other.vecScale;
            bRotation = other.bRotation;
            bScale = other.bScale;
            bFaceRight = other.bFaceRight;
            bNeedKilled = other.bNeedKilled;
            nMinDiff = other.nMinDiff;
            nMaxDiff = other.nMaxDiff;
            nKeepWhileSwitchPartNum = other.nKeepWhileSwitchPartNum;
            colorSeq = other.colorSeq;
            cEntityGroupData = other.cEntityGroupData;
            awakeParam = other.awakeParam;
            deadParam = other.deadParam;
            bornParam = other.bornParam;
            listBornParam = other.listBornParam;
            listLeaveParam = other.listLeaveParam;
            eventCollection = other.eventCollection;
            jumpPointParam = other.jumpPointParam;
            locationDropParam = other.locationDropParam;
            if (other.itemData == null)
                itemData = null;
            else
            {
                if (itemData == null || itemData.GetType() != other.itemData.GetType())
                    itemData = (ItemData)System.Activator.CreateInstance(other.itemData.GetType());
                itemData.Overwrite(other.itemData);
            }
            nPicker = other.nPicker;
            strCustom = other.strCustom;
            strExtenAction = other.strExtenAction;
            strSummonDeadEvent = other.strSummonDeadEvent;
            intSummonDeadRemoveBuff = other.intSummonDeadRemoveBuff;
            triggerSkillID = other.triggerSkillID;
            isAdsorb = other.isAdsorb;
            isSoliderMatrix = other.isSoliderMatrix;
            isLockPath = other.isLockPath;
            lockPathSpeed = other.lockPathSpeed;
            pushMoveLimitMin = other.pushMoveLimitMin;
            pushMoveLimitMax = other.pushMoveLimitMax;
        }
    }
}
