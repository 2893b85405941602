using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// How entities placed in a scene look to allies and enemies: blood bars, icons, main
    /// textures, skill effect warnings, and child monsters.
    /// </summary>
    public class PlaceEntityInfo
    {
        public string allyBloodSpr;
        public string enemyBloodSpr;
        public string allyIcon;
        public string enemyIcon;
        public string allyEnemyAltas;
        public string allyMainTexture;
        public string enemyMainTexture;
        public List<ObjectMainTexture> lstAllyExceptTextures;
        public List<ObjectMainTexture> lstEnemyExceptTextures;
        public List<effectWarningItem> lstAllySkillEffectWarningItems;
        public List<effectWarningItem> lstEnemySkillEffectWarningItems;
        public List<effectWarningItem> lstLocalEffectWarningItems;
        /// <summary>Child monsters, in the form LSChild_MonterComp.Parse reads.</summary>
        public string child_monter_entitys;
    }
}
