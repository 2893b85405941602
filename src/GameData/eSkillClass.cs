namespace GameData
{
    /// <summary>
    /// Class of the acting that deals the damage (acting m_nActingClass).
    /// </summary>
    public enum eSkillClass
    {
        Default = 0,
    }
}
