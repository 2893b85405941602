/*
 * Tracks which characters stand on a pit and reports arrivals and departures to the pit's
 * LSPitBehavior. On attach, the pit registers its active area with the ground pick manager and
 * stores the bounds read back from the matrix. The pit-enter message then records each qualifying
 * character. Each Update checks the recorded positions against the bounds and reports anyone who
 * has left. Activation settings come from the entity's PitTplData template, read on Init and again
 * when the component is taken from the pool.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public partial class LSPitEntityPickCheck : LSLogicComponent
    {
        /// <summary>
        /// minPosX to maxPosZ are bounds filled in AttachToWorld. A position equal to a bound
        /// counts as inside.
        /// </summary>
        public long minPosX;

        public long minPosZ;

        public long maxPosX;

        public long maxPosZ;

        //记录pit站了谁
        private List<LSEntity> lstEntitysInMe = new List<LSEntity>();
        /// <summary>
        /// The owning entity's behavior cast to LSPitBehavior; it is null when the behavior is of
        /// another type.
        /// </summary>
        private LSPitBehavior selfBehavior;
        private int activeKey;
        private int activeValue;
        private LSVector2 vecActiveSize;

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            RegisterMsg<LSEntity>(ENTITY_MSG.ENTTIY_MSG_PIT_ENTERENTITY,OnSomeoneInMe);
            selfBehavior = Parent.Behavior as LSPitBehavior;
            ParseData();
        }

        private void ParseData()
        {
            // If the template is missing or is not a PitTplData, the previous activation values
            // stay.
            var data = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as PitTplData;
            if (data != null)
            {
                activeKey = data.nActiveKey;
                activeValue = data.nActiveValue;
                vecActiveSize = data.vecActiveSize;
            }
        }
        
        public override void InitOnGetFromPool(object param)
        {
            ParseData();
        }

        public override void ResetOnRecycleByPool()
        {
            lstEntitysInMe.Clear();
        }
        

        public override void Update()
        {
            CheckRemoveEntityInMe();
        }

        //pit注册到地图
        public override void AttachToWorld()
        {
            base.AttachToWorld();
            Matrix2x2 mtx = new Matrix2x2();
            // The active size from the template is truncated to int, and the bounds are read back
            // from mtx after the call.
            game.GroundPickManager.AddGroundEntity(Parent, (int)vecActiveSize.x, (int)vecActiveSize.y , mtx, new LSVector());
            minPosX = mtx.MinX;
            minPosZ = mtx.MinY;
            maxPosX = mtx.MaxX;
            maxPosZ = mtx.MaxY;
        }

        //pit从地图中移除
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            game.GroundPickManager.RemoveGroundEntity(Parent, (int)vecActiveSize.x, (int)vecActiveSize.y, new LSVector());
            lstEntitysInMe.Clear();
        }

        /// <summary>
        /// Non-characters and characters already recorded are ignored. The count passed to
        /// OnPitBeEnterEntity includes the newcomer, for example 2 when a second character arrives.
        /// </summary>
        public void OnSomeoneInMe(LSEntity e)
        {
            if(!e.IsCharacter)
                return;
            if (lstEntitysInMe.Contains(e))
                return;
            //看看pit是否已经满足条件不能激活了
            if (CheckActiveComplete(1, lstEntitysInMe.Count))
            {
                // The pit already holds enough occupants for activation key 1, so further
                // characters are not recorded.
                return;
            }
            //来的人要满足条件才行
            if(!selfBehavior.CheckCanActivePit(e))
                return;
            lstEntitysInMe.Add(e);
            selfBehavior.OnPitBeEnterEntity(e, lstEntitysInMe.Count);
        }

        /// <summary>
        /// Only activation key 1 is compared against the count. For example, with activeKey 1 and
        /// activeValue 2, a third character is rejected once two are recorded. With any other key
        /// this never blocks.
        /// </summary>
        private bool CheckActiveComplete(int key,int value)
        {
            if (activeKey == key && value>=activeValue)
            {
                return true;
            }
            return false;
        }
        //检查当前pit中的entity有谁已经离开了范围 需要告诉pit来解除激活
        private void CheckRemoveEntityInMe()
        {
            if(lstEntitysInMe.Count == 0)
                return;
            // Iterating backwards keeps RemoveAt from skipping entries. The count passed to
            // OnPitBeExitEntity is taken before the removal, so it still includes the leaving
            // character.
            for (int i = lstEntitysInMe.Count - 1; i >= 0; i--)
            {
                var x = lstEntitysInMe[i].Transform.Pos.x;
                var z = lstEntitysInMe[i].Transform.Pos.z;
                if (x < minPosX || x > maxPosX || (z < minPosZ || z > maxPosZ))
                {
                    selfBehavior.OnPitBeExitEntity(lstEntitysInMe[i],lstEntitysInMe.Count);
                    lstEntitysInMe.RemoveAt(i);
                }
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSPitEntityPickCheck)
            {
                var otherT = other as LSPitEntityPickCheck;
                this.minPosX = otherT.minPosX;
                this.minPosZ = otherT.minPosZ;
                this.maxPosX = otherT.maxPosX;
                this.maxPosZ = otherT.maxPosZ;
                // The occupant list and the behavior follow the source: null stays null, and
                // otherwise the existing object is reused or created and then overwritten.
                if (otherT.lstEntitysInMe == null) { this.lstEntitysInMe = null; } else { if (this.lstEntitysInMe == null)this.lstEntitysInMe = new System.Collections.Generic.List<BattleLogic.LSEntity>(); CustomExtension.Overwrite(this.lstEntitysInMe, otherT.lstEntitysInMe);}
                if (otherT.selfBehavior == null) { this.selfBehavior = null; } else { if (this.selfBehavior == null)this.selfBehavior = new LSPitBehavior(); this.selfBehavior.Overwrite(otherT.selfBehavior);}
                this.activeKey = otherT.activeKey;
                this.activeValue = otherT.activeValue;
                this.vecActiveSize = GameData.GameDataExtension.Overwrite(this.vecActiveSize, otherT.vecActiveSize);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        partial void Overwrite_Custom(LSComponent other);
    }
}
