namespace GameData
{
    /// <summary>Paths, under the data folder, of the shared acting files.</summary>
    public static class XmlFile
    {
        public const string CommonSkillActingPath = "Acting/CommonSkillActing.xml";
        public const string ItemSkillActingPath = "Acting/ItemSkillActing.xml";
        public const string PitSkillActingPath = "Acting/PitSkillActing.xml";

        /// <summary>Acting file of a model, e.g. "Acting/Model/hero_01.xml".</summary>
        public static string GetModelActingPath(string modelName)
        {
            return "Acting/Model/" + modelName + ".xml";
        }
    }
}
