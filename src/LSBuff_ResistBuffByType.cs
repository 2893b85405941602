/*
 * Buff that registers a BuffResistInfo with the owner's BuffSystem while active and removes it
 * again on exit. OnInit fills the info from up to three parameters, in the order the existing
 * comment lists them. A missing or non-numeric field is left at its default. OnBuffResistOver ends
 * the buff by destroying its parent; the type argument is not used.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_ResistBuffByType : LSBuffComponent
    {
        BuffResistInfo info;
        public override void OnInit(LSGame game, string[] param)
        {
            //resisttype;resistTimesMax;resistOKAddBuff
            base.OnInit(game, param);

            // Null or empty parameters are logged rather than thrown, and info is not created.
            if (param == null || param.Length == 0)
            {
                LSLog.LogError($"buffid:{Parent.buffId} AttributeEff字段配置错误");
                return;
            }

            info = new BuffResistInfo();
            // The parent's buff ID is stored in the info because it is the key OnExit uses for
            // removal.
            info.buffID = Parent.buffId;
            if (param.Length >= 1)
            {
                int.TryParse(param[0], out info.type);
            }

            if (param.Length >= 2)
            {
                int.TryParse(param[1], out info.resistTimesMax);
            }

            if (param.Length >= 3)
            {
                int.TryParse(param[2], out info.resistOKAddBuff);
            }
            
        }

        public override void OnEnter()
        {
            if (EntityLogic == null || EntityLogic.BuffSystem == null) return;


            EntityLogic.BuffSystem.AddToResistType(info);
        }

        public override void OnExit()
        {
            if (EntityLogic == null || EntityLogic.BuffSystem == null) return;
            // Removal is keyed on info.buffID rather than on the info object handed to
            // AddToResistType.
            EntityLogic.BuffSystem.RemoveResistType(info.buffID);
        }

        public void OnBuffResistOver(int type)
        {
            if (Parent != null)
            {
                Parent.Destroy();
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_ResistBuffByType)
            {
                var o = other as LSBuff_ResistBuffByType;
                info = info.Overwrite(o.info);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
