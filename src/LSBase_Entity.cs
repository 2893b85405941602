/*
 * Base for entities tied to an LSEntityWorld. Snapshots go through SnapshotUtils, which writes to
 * or reads from the buffer at offset and moves offset forward. Overwrite does nothing if
 * HasOverwrite reports this instance; otherwise it hands off to Overwrite_Custom.
 */
using UnityEngine;
using GFramework;
using GameData;


namespace BattleLogic
{
    public class LSBase_Entity : LSBase , ISnapshotable
    {
        public LSBase_Entity()
        {
        }
        /// <summary>
        /// The game is read from the world, so entityWorld must not be null.
        /// </summary>
        public LSBase_Entity(LSEntityWorld entityWorld)
        {
            this.EntityWorld = entityWorld;
            this.game = this.EntityWorld.game;
        }
        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }

        public virtual void Overwrite_Custom(LSBase_Entity other)
        {
            this.game = other.game;
            // If no world is set yet, the game's Predict_EntityWorld is used as the world.
            if (this.EntityWorld == null && this.game != null)
            {
                this.EntityWorld = this.game.Predict_EntityWorld;
            }
        }
        public virtual void VerifyOverwrite(string path, LSBase_Entity other)
        {
        }
        public virtual new void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            Overwrite_Custom(other);
        }
    }
}
