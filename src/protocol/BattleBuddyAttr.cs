/*
 * Holds one hero's attribute and damage totals for the battle record, which BattleLog lists under
 * tag 3. Protobuf tags 1 to 7 fix the wire layout, so renumbering a member changes what is read.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Attributes of a hero in a battle record.
    /// </summary>
    [ProtoContract]
    public class BattleBuddyAttr : IExtensible
    {
        [ProtoMember(1)]
        public int template_id;
        [ProtoMember(2)]
        public long normal_attack;
        [ProtoMember(3)]
        public long life;
        [ProtoMember(4)]
        public long normal_defence;
        [ProtoMember(5)]
        public long damage;
        /// <summary>
        /// gate_id pairs with gate_damage.
        /// </summary>
        [ProtoMember(6)]
        public int gate_id;
        [ProtoMember(7)]
        public long gate_damage;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
