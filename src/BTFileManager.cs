using System.IO;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Lets behaviac read the exported trees from the battle's data folder: a tree path such as
    /// "behaviac/exported/Monster/x" is read from DataLayer.DataPath. Constructing one installs it.
    /// </summary>
    public class BTFileManager : behaviac.FileManager
    {
        public override byte[] FileOpen(string filePath, string ext)
        {
            return base.FileOpen(Path.Combine(DataLayer.DataPath, filePath), ext);
        }
    }
}
