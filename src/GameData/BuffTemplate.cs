using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A buff template from the buff table: how long it lasts, how it stacks, what it changes and
    /// shows, and the condition/action data it runs. Shared by every buff of this id; read only.
    /// </summary>
    public class BuffTemplate
    {
        public int nBuffID;
        public int nBuffType;
        public eBuffKind ebuffKind;
        public eBuffAttachMode buffAttachMode;
        /// <summary>Duration in frames.</summary>
        public int DurationTime;
        /// <summary>
        /// Frames between two ticks of the buff's effect components (LSBuffFactory.CreateBuff's
        /// BuffInstance.nIntervalFrame): the per-second LSBuff_* effects and the missile buff act on
        /// each tick; 0 for none.
        /// </summary>
        public int IntervalTime;
        /// <summary>Layers a new buff starts with.</summary>
        public int nDefaultAdd;
        public int nMaxAdd;
        /// <summary>0: layers add regardless of source; otherwise per source.</summary>
        public int nAddLayerType;
        /// <summary>Only one buff of this type may exist; the higher nPriority wins.</summary>
        public bool isBuffTypeUnique;
        public int nPriority;
        public bool keepOnDead;
        public bool keepOnSwitchHero;
        /// <summary>Attributes the buff changes while it lasts; empty, never null, when the table lists none (LSBuffBaseAttrSystem reads it unchecked).</summary>
        public List<AttrCube> listAttr = new List<AttrCube>();
        /// <summary>Effect components of the buff, "id;p1;p2|id;..." by Lockstep.BuffEffectDefines (LSBuffFactory.CreateBuff); empty or "0" for none.</summary>
        public string m_strAttributeEff;
        /// <summary>Missile the buff launches (LSBuff_LaunchMissile); 0 for none.</summary>
        public int nMissileID;
        public BattleConditionActionData battleConditionActionData;
        public BattleConditionActionData intervalChangeAttrData;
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
        public List<BuffEffect> listEndEff;

        /// <summary>Attribute id to value + ratio for every cube of attrs.</summary>
        public Dictionary<int, int> ParseAttr(List<AttrCube> attrs)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            if (attrs == null)
                return dict;
            for (int i = 0; i < attrs.Count; i++)
                dict[(int)attrs[i].nAttrID] = attrs[i].nAttrValue + attrs[i].nRatio;
            return dict;
        }
    }
}
