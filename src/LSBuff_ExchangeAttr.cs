/*
 * Swaps pairs of attribute values on the buff's entity while the buff is active. OnInit turns each
 * "prev&next" parameter into an AttrExchange. OnEnter reads both current values of each pair,
 * stores opposite deltas in attr so that each value takes on the other's, registers attr with the
 * parent under buffAttrID and sends message 244. OnExit removes that attribute reason by the same
 * id and sends 244 with -1. Both AttrExchange and the component copy their state in Overwrite.
 */
using GameData;
using GFramework;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    public partial class AttrExchange : ISnapshotData
    {
        public AttrID attrIdPrev;
        public AttrID attrIdNext;
        public virtual void Overwrite(AttrExchange other)
        {
            if (OverwriteManager.HasOverwrite(this))return;
            attrIdPrev = other.attrIdPrev;
            attrIdNext = other.attrIdNext;
            Overwrite_Custom(other);
        }
    }

    [DeepCopy.Snapshot]
    public class LSBuff_ExchangeAttr : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] parms)
        {
            base.OnInit(game, parms);
            // The list is cleared so that running init again does not keep pairs from an earlier
            // call.
            AttrExchangeList.Clear();
            if (parms != null)
            {
                for (int i = 0; i < parms.Length; i++)
                {
                    string[] strs2 = parms[i].Split(new char[]
                    {
                    '&'
                    });
                    // Entries that do not split into exactly two parts are skipped without notice.
                    // An unparsable side leaves TryParse's 0, giving AttrID 0; for example "3&x"
                    // gives prev 3 and next 0.
                    if (strs2.Length == 2)
                    {
                         int idPrev = 0;
                        int.TryParse(strs2[0],out idPrev);
                        int idNext = 0;
                        int.TryParse(strs2[1], out idNext);
                        AttrExchange att = new AttrExchange();
                        att.attrIdPrev = (AttrID)idPrev;
                        att.attrIdNext = (AttrID)idNext;
                        AttrExchangeList.Add(att);
                    }
                }
            }
            // This replaces whatever attrId AddComponent passed in. OnExit removes the attributes
            // by this same id, so the two have to stay equal.
            this.buffAttrID = 5214;
        }

        private AttrDict attr = new AttrDict();
        public List<AttrExchange> AttrExchangeList = new List<AttrExchange>();

        public override void OnEnter()
        {
            this.ParseBuffBaseAttr();
        }

        public override void OnExit()
        {
            this.Parent.RemoveAttr(this.buffAttrID);
            EntityLogic.ProcessMsg<int>(244, -1, MsgDispatchDir.Down, null, 0);
        }

        private void ParseBuffBaseAttr()
        {
            for(int i = 0;i < AttrExchangeList.Count;i++)
            {
                // Both values are read once, on enter, so later changes to the underlying
                // attributes do not change the stored deltas.
                long manaVal =Parent.entityLogic.Attribute.GetAttr(AttrExchangeList[i].attrIdPrev);
                long phyVal = Parent.entityLogic.Attribute.GetAttr(AttrExchangeList[i].attrIdNext);
                // Example: prev 30 and next 50 give a delta of +20 on prev and -20 on next, so
                // once the deltas are applied prev reads 50 and next reads 30.
                attr.OverwriteAttr(AttrExchangeList[i].attrIdPrev, phyVal - manaVal);
                attr.OverwriteAttr(AttrExchangeList[i].attrIdNext, manaVal- phyVal);
            }
            // Sends the last decimal digit of the first pair's next id; for example, id 23 sends
            // 3.
            EntityLogic.ProcessMsg<int>(244, (int)AttrExchangeList[0].attrIdNext % 10, MsgDispatchDir.Down, null, 0);
            this.Parent.AddAttrReason(this.buffAttrID, attr);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this)) return;
            // Copies attr and the pair list from the source, nulling ours when the source's is
            // null.
            if (other is LSBuff_ExchangeAttr castOther)
            {
                if (castOther.attr == null)
                {
                    attr = null;
                }
                else
                {
                    if (attr == null)
                        attr = new AttrDict();
                    attr.Overwrite(castOther.attr);
                }
                if (castOther.AttrExchangeList == null)
                {
                    AttrExchangeList = null;
                }
                else
                {
                    if (AttrExchangeList == null)
                        AttrExchangeList = new List<AttrExchange>();
                    BattleLogicExtension.Overwrite(AttrExchangeList, castOther.AttrExchangeList);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

    }
}
