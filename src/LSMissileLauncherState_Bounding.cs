/*
 * Keeps a launched entity attached to its owner. Each frame it shifts the entity by however far
 * the owner moved. When the owner's model has the configured attack box, it snaps the entity to
 * that box's center and rotation plus configured offsets. The entity is destroyed after m_nFlyTime
 * frames or when the owner dies, and it reacts to attack and hit notifications according to
 * m_emHitRes. lastPos carries the owner position from frame to frame. boundingBox is left out of
 * snapshots and fetched again from the owner model in Overwrite_Custom.
 */
using libLockstep;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_Bounding : LSEntityState
    {
        /// <summary>
        /// Node name and offsets to follow, taken from the launch config on entry and cleared on
        /// end.
        /// </summary>
        private XplMissileLaunch.StructMissileLaunch.MissileParamData.BoundingData boundingData;

        /// <summary>
        /// Runtime reference to the owner's attack box. It is not snapshotted, so Overwrite_Custom
        /// looks it up again by node name.
        /// </summary>
        [IgnoreSnapshot]
        private LSBox boundingBox;

        private int accLiveTime = 0;

        /// <summary>
        /// Owner position at the previous update, used to compute the owner's movement for each
        /// frame.
        /// </summary>
        private LSVector lastPos;

        public LSMissileLauncherState_Bounding() { }
        public LSMissileLauncherState_Bounding(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            RegisterMsg<LSHitContext>((int)LSEventID.eEntityEvent_OnAttackSucNotify, OnAttackSuc);
            RegisterMsg<LSHitContext>((int)LSEventID.eEntityEvent_OnHitSucNotify, OnAttackSuc);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            MissileTplData tplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);

            // A missing template is fatal, and the exception message carries the template ID.
            if (tplData == null) throw new System.Exception("Invalid missile templateid :" + Parent.TemplateID);

            var launcherBehavior = (LSMissileLauncherBehavior)Parent.Behavior;

            Parent.Audio.PlayActionAudio(tplData.XplMissileData.m_strStartSoundID);

            accLiveTime = 0;

            // Velocity starts at zero and only the configured acceleration applies. Any other
            // movement comes from following the owner.
            Parent.Transform.Vel = LSVector.Zero;
            Parent.Transform.Acc = launcherBehavior.MissileParam.ptAcc;

            boundingData = launcherBehavior.MissileLaunch.m_oBoundingData;

            // Without an owner, OnUpdate skips the whole follow step, and boundingBox stays null
            // after the clearing in OnStateEnd.
            if (Parent.Owner != null)
            {
                lastPos = Parent.Owner.Transform.Pos;

                if (boundingData != null)
                    boundingBox = Parent.Owner.Model.GetAttackBox(boundingData.m_strBoundingNode);
            }

            // When the template is set to auto-launch, the children go out once, right at entry.
            if (tplData.XplMissileData != null && tplData.XplMissileData.m_bAutoLaunche == true)
            {
                (Parent.Behavior as LSMissileLauncherBehavior).LaunchChildMissiles();
            }
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            boundingData = null;
            boundingBox = null;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The lifetime check runs before the follow step, so on the frame the counter reaches
            // m_nFlyTime the entity is destroyed without moving.
            accLiveTime++;
            if (accLiveTime >= (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_nFlyTime)
            {
                Parent.Destroy();
                return;
            }

            if (Parent.Owner != null)
            {
                // Example: if the owner was at (10,0,0) last frame and is at (12,1,0) now, the
                // entity moves by (2,1,0), and lastPos becomes (12,1,0).
                LSVector offset = Parent.Owner.Transform.Pos - lastPos;

                Parent.Transform.SetPos(Parent.Transform.Pos + offset);

                lastPos = Parent.Owner.Transform.Pos;

                // When a box is bound, the position is overwritten with the box center plus the
                // offset, so the owner-delta move above matters only when there is no box.
                if (boundingBox != null)
                {
                    Parent.Transform.SetPos(boundingBox._center + new LSVector(
                                    boundingData.m_oPosOffset.m_nX,
                                    boundingData.m_oPosOffset.m_nY,
                                    boundingData.m_oPosOffset.m_nZ));

                    Parent.Transform.Rotation = boundingBox.rotation + new LSVector(
                                    boundingData.m_oRotationOffset.m_nX,
                                    boundingData.m_oRotationOffset.m_nY,
                                    boundingData.m_oRotationOffset.m_nZ);
                }

                // Owner is cleared before the destroy call, so the entity keeps no reference to
                // the dead owner.
                if (!Parent.Owner.Attribute.IsAlive)
                {
                    Parent.Owner = null;
                    Parent.Destroy();
                }
            }
        }


        /// <summary>
        /// Both attack-success and hit-success events land here. Idle switches to the Idle sibling
        /// state. Bounce negates x velocity, which OnStateBegin set to zero. Unlisted results
        /// change nothing.
        /// </summary>
        public void OnAttackSuc(LSHitContext context)
        {
            var missileLaunch = (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch;

            switch (missileLaunch.m_emHitRes)
            {

                case eHitResult.eHitResult_Destroy:
                    {
                        Parent.Destroy();
                        break;
                    }
                case eHitResult.eHitResult_Idle:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_Idle);
                        break;
                    }
                case eHitResult.eHitResult_Bounce:
                    {
                        LSVector vel = Parent.Transform.Vel;
                        vel.x *= -1;
                        Parent.Transform.Vel = vel;
                        break;
                    }
                case eHitResult.eHitResult_Nothing:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// When the source had a box, this instance fetches it again by node name from its own
        /// owner's model. boundingData must already be copied, and Overwrite does that before
        /// calling this.
        /// </summary>
        public override void Overwrite_Custom(LSState other) 
        {
            base.Overwrite_Custom(other);

            var source = other as LSMissileLauncherState_Bounding;

            if(source.boundingBox == null)
            {
                boundingBox = null;
            }
            else
            {
                if (boundingData != null)
                    boundingBox = Parent.Owner.Model.GetAttackBox(boundingData.m_strBoundingNode);
            }
        }

        public override void Overwrite(LSState other) 
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissileLauncherState_Bounding)
            {
                var source = other as LSMissileLauncherState_Bounding;

                accLiveTime = source.accLiveTime;
                boundingData = source.boundingData;
                // lastPos is overwritten through the vector's own Overwrite, and the result is
                // assigned back.
                lastPos = lastPos.Overwrite(source.lastPos);
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
