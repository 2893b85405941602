using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A batch (wave) of a stage part: the entities placed in it, by placement id.
    /// </summary>
    public class StageBatch
    {
        public Dictionary<int, ObjInfo> dictEntityInfo = new Dictionary<int, ObjInfo>();
    }
}
