/*
 * Holds one aura's settings and runtime values: range, timing, trigger period, radius, added buff,
 * the trigger's net ID, follow settings, the affected target type and a cached list of entities.
 * Overwrite copies another instance into this one field by field. It returns at once if
 * OverwriteManager already reports this instance as overwritten. The entity list is reused, or
 * created when missing, and then filled from the source list. Overwrite_Custom(other) runs last,
 * after every field has been copied.
 */
using System.Collections.Generic;
using GameData;
using GFramework;

namespace BattleLogic
{
    public partial class AuraDataDisc : ISnapshotData
    {
        public int auraId;
        public int StartTimeFrame
        {
            get { return nStartTime; }
            set { nStartTime = value; }
        }

        /// <summary>
        /// 持续时间
        /// </summary>
        public int LastTimeFrame
        {
            get { return nLastTime; }
            set { nLastTime = value; }
        }

        /// <summary>
        /// 范围
        /// </summary>
        public eAuraRange auraRange = default(eAuraRange);

        /// <summary>
        /// Backing field for LastTimeFrame. It starts at -10000 until it is set or copied by
        /// Overwrite.
        /// </summary>
        private int nLastTime = -10000;

        private int nStartTime;//开始时间

        /// <summary>
        /// 特效资源IDs
        /// </summary>
        public string strEffID = null;

        /// <summary>
        /// 触发间隔时间
        /// </summary>
        public int nPeriod = 0;

        /// <summary>
        /// 总持续时间
        /// </summary>
        public int nTotalTime = 0;

        /// <summary>
        /// 半径
        /// </summary>
        public int nRadius = 0;

        /// <summary>
        /// 添加的BUFF
        /// </summary>
        public int nAddBuffId = 0;

        public long ntriggerNetID = 0;

        public bool followTarget = false;// 是否跟随目标

        public LSVector followOffset = LSVector.Zero;

        public eBuffKind kind = default(eBuffKind);

        public eBuffAttachMode buffAttachMode = default(eBuffAttachMode);    //可触发B目标的条件玩家目标              

        public bool bAuraAutoEnd = false;

        /// <summary>
        /// 缓存
        ///触发到目标列表
        /// </summary>
        private List<LSEntity> listEntity;

        /// <summary>
        /// Returns the live list rather than a copy, so callers that add to it change this aura's
        /// cache. Overwrite can set it to null when the source list is null.
        /// </summary>
        public List<LSEntity> ListEntity
        {
            get
            {
                return listEntity;
            }
        }
        public eTargetType affectMode;

        /// <summary>
        /// A new instance always starts with an empty, non-null entity list.
        /// </summary>
        public AuraDataDisc()
        {
            listEntity = new List<LSEntity>();
        }

        public virtual void Overwrite(AuraDataDisc other)
        {
            if(OverwriteManager.HasOverwrite(this)) return;
            this.auraId = other.auraId;
            this.auraRange = other.auraRange;
            this.nStartTime = other.nStartTime;
            this.nLastTime = other.nLastTime;
            this.strEffID = other.strEffID;
            this.nPeriod = other.nPeriod;
            this.nTotalTime = other.nTotalTime;
            this.nRadius = other.nRadius;
            this.nAddBuffId = other.nAddBuffId;
            this.ntriggerNetID = other.ntriggerNetID;
            this.followTarget = other.followTarget;
            // The offset is taken from the value that LSVector.Overwrite returns, not by assigning
            // other.followOffset directly.
            this.followOffset = followOffset.Overwrite(other.followOffset);
            this.kind = other.kind;
            this.buffAttachMode = other.buffAttachMode;
            // A null source list makes this list null too. Otherwise the existing list keeps its
            // identity and its contents are overwritten from the source list.
            if (other.listEntity == null)
                this.listEntity = null;
            else
            {
                if (this.listEntity == null) this.listEntity = new List<LSEntity>();
                this.listEntity.Overwrite(other.listEntity);
            }
            this.affectMode = other.affectMode;
            this.bAuraAutoEnd = other.bAuraAutoEnd;
            // Runs after every field above is copied, so any extra copying sees the updated
            // values.
            Overwrite_Custom(other);
        }
    }
}
