using System.Collections.Generic;

namespace GameData
{
    /// <summary>Fashion avatars (Table/AvatarData.xml) by avatar id.</summary>
    public class AvatarData
    {
        /// <summary>Assets of one avatar; "0" or "n" marks an unused slot.</summary>
        public class AvatarInfo
        {
            public string strMainAssetID;
            public string strRealModelID;
            public string strMainTexture;
            public string strILMTexture;
            public string strShadowTexture;
            public string strSpecularTexture;
        }

        public Dictionary<int, AvatarInfo> dictAvatar = new Dictionary<int, AvatarInfo>();

        public AvatarInfo GetAvatarInfoById(int avatarID)
        {
            AvatarInfo result;
            dictAvatar.TryGetValue(avatarID, out result);
            return result;
        }
    }
}
