/*
 * Lists the ways an entity can enter or leave the scene, numbered 0 to 23.
 */
namespace GameData
{
    /// <summary>
    /// How an entity enters the scene (EntranceParam.actBorn / actLeave).
    /// </summary>
    public enum BornAction
    {
        /// <summary>
        /// None and none are separate members, with values 0 and 1.
        /// </summary>
        None = 0,
        none = 1,
        MonsterJumpOut = 2,
        Ground = 3,
        NoMove = 4,
        Appear = 5,
        Jump = 6,
        Skill = 7,
        Air = 8,
        move = 9,
        dramaMode = 10,
        born = 11,
        JumpCtrl = 12,
        spellSkill = 13,
        jumpLand = 14,
        provoke = 15,
        sleep = 16,
        killSelf = 17,
        Run = 18,
        Airland = 19,
        Slink = 20,
        TiaoChuan = 21,
        EnterVehicle = 22,
        JumpDown = 23,
    }
}
