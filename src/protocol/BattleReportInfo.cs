/*
 * Sums up one player's battle for the report: player id, combo, largest combo damage, boss damage
 * and the chosen heroes. select_buddy_list starts empty, so a report with no heroes writes nothing
 * under tag 5.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Battle report sent with the battle info.
    /// </summary>
    [ProtoContract]
    public class BattleReportInfo : IExtensible
    {
        [ProtoMember(1)]
        public long player_id;
        [ProtoMember(2)]
        public int combo;
        [ProtoMember(3)]
        public int max_combo_damage;
        [ProtoMember(4)]
        public long boss_damage;
        [ProtoMember(5)]
        public List<BattleBuddyItem> select_buddy_list = new List<BattleBuddyItem>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
