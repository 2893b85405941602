/*
 * Describes one hero's end state in a battle report; BattleReportInfo lists these under
 * select_buddy_list. cur_hp and max_hp are int, unlike the long life in BattleBuddyAttr.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A hero's result in a battle report.
    /// </summary>
    [ProtoContract]
    public class BattleBuddyItem : IExtensible
    {
        [ProtoMember(1)]
        public int buddy_template_Id;
        [ProtoMember(2)]
        public int cur_hp;
        [ProtoMember(3)]
        public int max_hp;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
