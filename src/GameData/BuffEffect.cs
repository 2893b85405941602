using BattleLogic;

namespace GameData
{
    /// <summary>
    /// An effect that a buff plays: effect id, the bone it follows, height offset and follow mode.
    /// </summary>
    public class BuffEffect
    {
        public string strEffectID;
        public string strFollowName;
        public int nDeltaY;
        public bool isAttachFollow;
        public int nFollowType;

        /// <summary>
        /// Reads "effectID;followName;deltaY;attachFollow;followType"; fields left out keep their
        /// values. attachFollow is 1 or true for following.
        /// </summary>
        public void ParseField(string field)
        {
            if (string.IsNullOrEmpty(field))
                return;
            string[] parts = field.Split(';');
            if (parts.Length > 0) strEffectID = parts[0];
            if (parts.Length > 1) strFollowName = parts[1];
            if (parts.Length > 2 && parts[2].Length > 0) nDeltaY = int.Parse(parts[2]);
            if (parts.Length > 3 && parts[3].Length > 0) isAttachFollow = parts[3] == "1" || parts[3].ToLower() == "true";
            if (parts.Length > 4 && parts[4].Length > 0) nFollowType = int.Parse(parts[4]);
        }

        public void Overwrite(BuffEffect other)
        {
            strEffectID = other.strEffectID;
            strFollowName = other.strFollowName;
            nDeltaY = other.nDeltaY;
            isAttachFollow = other.isAttachFollow;
            nFollowType = other.nFollowType;
        }
    }
}
