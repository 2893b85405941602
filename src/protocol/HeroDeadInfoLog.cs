/*
 * Protobuf-net message recording one hero death: the player and hero template, the scene, and the
 * attacker's template, skill and buff ids. CopyInfoLog.hero_dead_info holds a list of these; all
 * fields sit on numbers 1 to 6.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A hero death, in a battle record.
    /// </summary>
    [ProtoContract]
    public class HeroDeadInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public long player_id;
        [ProtoMember(2)]
        public int template_id;
        [ProtoMember(3)]
        public int scene_id;
        [ProtoMember(4)]
        public int attacker_template_id;
        [ProtoMember(5)]
        public int attacker_skill_id;
        [ProtoMember(6)]
        public int attacker_buff_id;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
