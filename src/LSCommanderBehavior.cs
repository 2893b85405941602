/*
 * Sets up a commander entity. It builds an entrance state from the born parameters in its object
 * info and keeps the entity listed as a commander while attached to the world. On death it reports
 * CommanderEnd with its buddy ID, then destroys itself. Pool reuse rebuilds the entrance state
 * from the new parameters.
 */
namespace BattleLogic
{
    using System.Collections.Generic;
    using GameData;
    using DeepCopy;

    [Snapshot]
    public class LSCommanderBehavior : LSBehavior
    {
        private List<LSEntity> lstEntityPre = new List<LSEntity>();

        public LSCommanderBehavior()
        { }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            InitData(obj);
        }

        private void InitData(object obj)
        {
            // A null object info leaves the entity with no entrance state.
            if (obj == null)
                return;

            LSMonsterEntranceMainState main = new LSMonsterEntranceMainState(game, 0, null, this);
            AddEntityState(LSStateType.Entrance, main);

            var objInfo = obj as GameData.ObjInfo;
            if (objInfo != null)
            {
                // The entrance state is only initialised when born parameters exist, with one
                // EntranceParam per entry, in order.
                if (objInfo.listBornParam != null)
                {
                    List<EntranceParam> l = new List<EntranceParam>();
                    for (int i = 0; i < objInfo.listBornParam.Count; ++i)
                    {
                        l.Add(new EntranceParam(objInfo.listBornParam[i]));
                    }
                    main.Init(l);
                }
            }
            // The state joins the message pipe whether or not born parameters were present.
            this.PlugInMsgPipe(main);
        }

        public override void InitOnGetFromPool(object param)
        {
            InitData(param);
        }

        public override void ResetOnRecycleByPool()
        {
            lstEntityPre.Clear();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();

            this.Parent.EntityWorld.EntityCollection.AddCommander(this.Parent);
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            Parent.EntityWorld.EntityCollection.RemoveCommander(this.Parent);
        }

        public override void DoDead(DeadType type, LSEntity entity = null)
        {
            base.DoDead(type, entity);
            // Unlike the broken object's message, this one carries the buddy ID rather than the
            // entity.
            this.game.ProcessGameMsg(this.Parent.EntityWorld, (int)DgMsgID.CommanderEnd, Parent.BuddyID);
            this.Parent.Destroy();
        }


        public override void Overwrite (LSComponent other)
        {
            if (HasOverwrite(this))
				return;
			if(other is LSCommanderBehavior)
			{
				LSCommanderBehavior _other = other as LSCommanderBehavior;
                if(_other.lstEntityPre == null)
                {
                    lstEntityPre = null;
                }
                else
                {
                    if(this.lstEntityPre == null)
                        lstEntityPre =  new List<LSEntity>();
                    // The list is copied into this instance's own list, which is allocated when
                    // missing.
                    lstEntityPre.Overwrite(_other.lstEntityPre);
                }
            }
			base.Overwrite (other);
			Overwrite_Custom (other);
		}

    }
}
