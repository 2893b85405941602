using System;
using System.Collections.Generic;
using protocol;

namespace GameData
{
    /// <summary>
    /// One hero of a player seed: template, owner, camp and team, the skills, buffs and talents it
    /// enters with, and its state when the battle is resumed.
    /// </summary>
    [Serializable]
    public class LSHeroSeedData
    {
        public long playerGuid;
        public long buddyGuid;
        public int templateID;
        public string nickName;
        public int designation;
        public int level;
        public int seatIndex;
        public int nPosIndex;
        public int camp;
        public int teamId;
        public bool isRobot;
        public int heroFight;
        public int sectionId;
        /// <summary>Read the battle attributes from the local template instead of the server's values.</summary>
        public bool bReadLocalBattleAttr;
        public int fashionAvatarID;

        // attribute additions (peak battles and robots)
        public int additional_normal_attack;
        public int additional_skillattack;
        public int additional_normal_def;
        public int additional_skilldef;
        public int additional_hp;
        public int additional_attack_ratio;
        public int additional_def_ratio;
        public int additional_hp_ratio;
        public int additonal_skillhurtLv_ration;

        // star and growth
        public int cur_star;
        public int cur_left_star;
        public int cur_right_star;
        public int breakthrough;
        public int rouse;

        // state on resume
        public int cur_hp_percent;
        public long buddy_cur_life;
        public int buddy_cur_rage;
        public int buddy_cur_energy;
        public int buddy_collect_energy;
        public int buddy_collect_energy_step;
        public int swop_cd;
        public int swop_round;
        public bool isAutoFight;
        public bool isLost;

        public List<BattlePropItem> props = new List<BattlePropItem>();
        public int _passiveSkillID;
        public List<LSSkillSeed> lstSkills = new List<LSSkillSeed>();
        public List<LSSkillSeed> lst2Skills = new List<LSSkillSeed>();
        public List<BuddyBuff> BuddyBuffList = new List<BuddyBuff>();
        public List<int> talenIDList = new List<int>();
        /// <summary>Artifact (god weapon) template and grade.</summary>
        public int godWeaponId;
        public int godWeaponGrade;
    }
}
