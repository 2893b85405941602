using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// The buff data a BuffInstance keeps: the template fields of the older buff system plus the
    /// use type of this instance, so each instance holds its own copy.
    /// </summary>
    public class BuffTemp
    {
        /// <summary>Reaching nOverLayValue layers adds buff nTriggerBuffId.</summary>
        public class OverlayBuffData
        {
            public int nOverLayValue;
            public int nTriggerBuffId;
        }

        /// <summary>What changes the layers, and by how many at a time.</summary>
        public class BuffReduceAddParam
        {
            public BuffReduceAddType buffReduceAddType;
            public int byteBuffReduceAddCount;
        }

        /// <summary>The duration of the buff.</summary>
        public class DurationValue
        {
            public FrameCast nValue = new FrameCast();
        }

        public int nBuffID;
        public eBuffKind ebuffKind;
        public eUseType eTypeUse;
        public DurationValue rvDuration;
        /// <summary>Frames between two ticks of the effect components (BuffInstance.nIntervalFrame); 0 for none.</summary>
        public int nIntervalFrame;
        public int nDefaultAdd;
        public int nMaxAdd;
        public bool bActiveImmediately;
        public bool bAddCountInCycleTime;
        public bool bAutoEndWhileNoCount;
        public OverlayBuffData OverlayBuff;
        public BuffReduceAddParam buffReduceAddParam;
        public List<AttrCube> listAttr;
        /// <summary>Per-level additions, index by index with listAttr.</summary>
        public List<AttrCube> listAttrAdd;
        public string m_strAttributeEff;
        public int nMissileID;
        public List<int> listBuffTri;
        public int nShowType;
        public eBuffLocation ebuffLocation;
        public int nIsFloat;
        public bool bIconBeReplace;
        public string strShowDescription;
        public string startSound;
        public string attachSound;
        public string endSound;
        public List<BuffEffect> listStartEff;
        public List<BuffEffect> listAttachEff;
        public List<BuffEffect> listBeforeEndEff;
        public List<BuffEffect> listEndEff;

        /// <summary>
        /// The template of a table buff as its effect components read it (BuffInstance.buffTempData):
        /// id, kind, duration, tick interval, layers and the effect fields m_strAttributeEff and
        /// nMissileID. The attributes, effects, sounds and UI of the buff are left out: the buff's systems
        /// (LSBuffBaseAttrSystem, LSBuffEffectVisualSystem, LSBuffUIVisualSystem) apply those.
        /// </summary>
        public static BuffTemp FromTemplate(BuffTemplate template)
        {
            BuffTemp temp = new BuffTemp();
            temp.nBuffID = template.nBuffID;
            temp.ebuffKind = template.ebuffKind;
            temp.rvDuration = new DurationValue();
            // The milliseconds are rounded up, so the frames cast back from them are the template's.
            temp.rvDuration.nValue = new FrameCast((template.DurationTime * LSDefine.LS_THOUSAND_RATE + LSDefine.LS_FRAME_RATE - 1) / LSDefine.LS_FRAME_RATE);
            temp.nIntervalFrame = template.IntervalTime;
            temp.nDefaultAdd = template.nDefaultAdd;
            temp.nMaxAdd = template.nMaxAdd;
            temp.bActiveImmediately = true;
            temp.m_strAttributeEff = template.m_strAttributeEff;
            temp.nMissileID = template.nMissileID;
            return temp;
        }

        /// <summary>
        /// Attribute id to value for a buff of the given level: value + ratio * level, plus the
        /// matching addition * level when adds are given.
        /// </summary>
        public Dictionary<int, int> ParseAttr(List<AttrCube> attrs, List<AttrCube> attrAdds, int level)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            if (attrs == null)
                return dict;
            for (int i = 0; i < attrs.Count; i++)
            {
                int value = attrs[i].nAttrValue + attrs[i].nRatio * level;
                if (attrAdds != null && i < attrAdds.Count)
                    value += attrAdds[i].nAttrValue * level;
                dict[(int)attrs[i].nAttrID] = value;
            }
            return dict;
        }

        /// <summary>Copies other's fields; lists and nested data are shared, being read only.</summary>
        public void Overwrite(BuffTemp other)
        {
            nBuffID = other.nBuffID;
            ebuffKind = other.ebuffKind;
            eTypeUse = other.eTypeUse;
            rvDuration = other.rvDuration;
            nIntervalFrame = other.nIntervalFrame;
            nDefaultAdd = other.nDefaultAdd;
            nMaxAdd = other.nMaxAdd;
            bActiveImmediately = other.bActiveImmediately;
            bAddCountInCycleTime = other.bAddCountInCycleTime;
            bAutoEndWhileNoCount = other.bAutoEndWhileNoCount;
            OverlayBuff = other.OverlayBuff;
            buffReduceAddParam = other.buffReduceAddParam;
            listAttr = other.listAttr;
            listAttrAdd = other.listAttrAdd;
            m_strAttributeEff = other.m_strAttributeEff;
            nMissileID = other.nMissileID;
            listBuffTri = other.listBuffTri;
            nShowType = other.nShowType;
            ebuffLocation = other.ebuffLocation;
            nIsFloat = other.nIsFloat;
            bIconBeReplace = other.bIconBeReplace;
            strShowDescription = other.strShowDescription;
            startSound = other.startSound;
            attachSound = other.attachSound;
            endSound = other.endSound;
            listStartEff = other.listStartEff;
            listAttachEff = other.listAttachEff;
            listBeforeEndEff = other.listBeforeEndEff;
            listEndEff = other.listEndEff;
        }
    }
}
