using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Buff queries and reductions on an entity's buff data (LSBuffsComponentData), for code that
    /// works on one buff id or type at a time.
    /// </summary>
    [Snapshot]
    public class LSBuff : LSLogicComponent
    {
        /// <summary>Takes one stack off the first live buff with this id; the last stack removes the buff.</summary>
        public void ReduceBuffBy(int buffId)
        {
            LSBuffsComponentData data = Parent.BuffsCompData;
            if (data == null)
                return;
            List<LSBuffInstanceData> buffs = data.GetBuffByBuffId(buffId);
            if (buffs == null)
                return;
            for (int i = 0; i < buffs.Count; i++)
            {
                LSBuffInstanceData buff = buffs[i];
                if (buff.destorying)
                    continue;
                if (buff.overlayCount > 1)
                    buff.overlayCount--;
                else
                    data.OnRemoveBuffByUID(buff.nbuffUid);
                return;
            }
        }

        /// <summary>Removes every buff with this id.</summary>
        public void OnRemoveBuffByBuffID(int buffId)
        {
            LSBuffsComponentData data = Parent.BuffsCompData;
            if (data != null)
                data.OnRemoveBuffByBuffID(buffId);
        }

        public bool HasBuffWithType(int buffType)
        {
            LSBuffsComponentData data = Parent.BuffsCompData;
            if (data == null)
                return false;
            List<LSBuffInstanceData> buffs = data.GetBuffByBuffType(buffType);
            return buffs != null && buffs.Count > 0;
        }
    }
}
