namespace GameData
{
    /// <summary>Settings of the running hero challenge (Table/RunningHeroModuleData.xml); the battle reads none yet.</summary>
    public class RunningHeroModuleData
    {
    }
}
