/*
 * Serves as the abstract base for components attached to an LSEntity, with pool lifecycle hooks,
 * empty virtual update and world hooks, and sibling lookup through the parent entity. Snapshots go
 * through SnapshotUtils into byte buffers, while Overwrite copies parent, enable and visual flags
 * from another component and then lets Overwrite_Custom rebind game and EntityWorld.
 */
using GameData;
using GFramework;
using UnityEngine;

namespace BattleLogic
{
    public abstract class LSComponent : LSBase,ISnapshotable
    {
        public abstract void InitOnGetFromPool(object param);
        public abstract void ResetOnRecycleByPool();
        private bool m_bEnable = false; 
        private LSEntity parent;

        public LSEntity Parent
        {
            get
            {
                return parent;
            }
            set 
            {
                parent = value;
            }
        }

        public bool Enable {
            get { return m_bEnable; }
            // Every assignment calls OnEnable, even when the new value equals the old one.
            set { m_bEnable = value; OnEnable(value); }
        }
        private bool m_IsVisualComponent = false;
        public bool IsVisualComponent
        {
            get { return m_IsVisualComponent; }
            set { m_IsVisualComponent = value; }
        }

        public virtual void OnEnable(bool bEnable)
        {
        }

        public virtual void Init(LSGame game, object obj)
        {
            this.game = game;
        }

        public virtual void PostInit()
        { 
        }

        public virtual void PreloadPostInit()
        {
        }

        public virtual void Update() 
        {
        }

        public virtual void LateUpdate()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public virtual void AttachToWorld()
        {

        }

        public virtual void DetachFromWorld()
        {

        }

        public virtual T GetComponent<T>() where T : LSComponent
        {
            // Without a parent entity the lookup returns null; otherwise the entity's own
            // GetComponent decides the result.
            if (this.parent == null)
            {
                return null;
            }
            return this.parent.GetComponent<T>();
        }

        //Snapshot相关接口实现
        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            // The offset is passed by reference so several objects can be written back to back
            // into one buffer.
            SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }

        public virtual void Overwrite_Custom(LSComponent other)
        {
            // The game is assigned first because the next line reads Predict_EntityWorld from it;
            // swapping the two would take the world from the previous game.
            this.game = other.game;
            this.EntityWorld = game.Predict_EntityWorld;
        }

        public virtual void VerifyOverwrite(string path, LSComponent other)
        {
            // Each key is path plus a field suffix, so path "unit" reports "unit-m_bEnable" for an
            // enable mismatch.
            SnapshotHelper.VerifyOverwrite_LSEntity(path + "-parent", parent, other.parent);
            if (m_bEnable != other.m_bEnable)
            {
                OverwriteManager.PushErrorOverwrite(path + "-m_bEnable", m_bEnable.ToString(), other.m_bEnable.ToString());
            }
            if (m_IsVisualComponent != other.m_IsVisualComponent)
            {
                OverwriteManager.PushErrorOverwrite(path + "-m_IsVisualComponent", m_IsVisualComponent.ToString(), other.m_IsVisualComponent.ToString());
            }
        }

        public virtual void Overwrite(LSComponent other)
        {
            // No field is copied when HasOverwrite reports true for this instance.
            if (HasOverwrite(this))
            {
                return;
            }
            parent = SnapshotHelper.Overwrite_LSEntity(parent,  other.parent);
            m_bEnable = other.m_bEnable;
            m_IsVisualComponent = other.m_IsVisualComponent;
            // Runs after the base fields are copied, so overrides add their own state on top.
            Overwrite_Custom(other);
        }



    }
}
