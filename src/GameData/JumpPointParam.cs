namespace GameData
{
    /// <summary>
    /// Stage settings of a placed jump point; the battle only keeps and copies it.
    /// </summary>
    public class JumpPointParam
    {
        public void Overwrite(JumpPointParam other)
        {
        }
    }
}
