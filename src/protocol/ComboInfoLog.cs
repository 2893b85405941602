/*
 * Protobuf-net message summarizing one player's combos: max and average combo, hero change count,
 * and per-hero, per-skill counts as ComboSkillInfoLog entries. CopyInfoLog holds a list of these.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Combo counts, in a battle record.
    /// </summary>
    [ProtoContract]
    public class ComboInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public long player_id;
        [ProtoMember(2)]
        public int max_combo;
        /// <summary>
        /// An int, so any average is stored as a whole number.
        /// </summary>
        [ProtoMember(3)]
        public int avg_combo;
        [ProtoMember(4)]
        public int change_hero_times;
        [ProtoMember(5)]
        public List<ComboSkillInfoLog> combo_skill_info = new List<ComboSkillInfoLog>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
