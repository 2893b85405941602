/*
 * Collects what the battle record sends at battle end: skill, common action and hero logs, copy
 * info, dead camps and 3v3 logs. The lists start empty, not null, so code can add to them
 * directly, and an empty list writes nothing to the stream.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Battle record sent to the server at battle end.
    /// </summary>
    [ProtoContract]
    public class BattleLog : IExtensible
    {
        [ProtoMember(1)]
        public List<BattleSkillLog> battle_skill_log = new List<BattleSkillLog>();
        [ProtoMember(2)]
        public List<BattleCommonLog> battle_common_log = new List<BattleCommonLog>();
        [ProtoMember(3)]
        public List<BattleBuddyAttr> battle_buddy_attr = new List<BattleBuddyAttr>();
        /// <summary>
        /// logInfo is the one message member left null until something sets it.
        /// </summary>
        [ProtoMember(4)]
        public CopyInfoLog logInfo;
        [ProtoMember(5)]
        public List<int> dead_camp_list = new List<int>();
        [ProtoMember(6)]
        public List<Moba3v3Log> moba3v3_log = new List<Moba3v3Log>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
