/*
 * Converts the server's battle seed message into the logic-side seed used to start a battle. It
 * copies battle-wide fields, then builds a player record for each server player, and for each of
 * that player's buddies a hero record holding skills, buffs, talents and stats. Players in camp 20
 * are put in the spectator guid list and the rest in the fighter list, and the player whose seat
 * matches the self seat becomes the local player. Finally, GetPlayerGuidBySeat looks up guids seat
 * by seat to build one list ordered by seat.
 */
using System;
using System.Collections.Generic;
using GameData;
using GFramework;
using protocol;

namespace BattleLogic
{
  /// <summary>
  /// 战斗通用工具类
  /// </summary>
  public class LSBattleHelper {
    /// <summary>
    /// Builds a fresh LSBattleSeedData from the server seed; scalar fields are assigned directly,
    /// while players, heroes, skills and buffs are rebuilt into new logic-side objects.
    /// </summary>
    public static LSBattleSeedData ConstructBattleSeed(BattleSeedData seedData)
    {
      LSBattleSeedData lsSeedData = new LSBattleSeedData();

      lsSeedData.lstPlayersFromServer = seedData.players;
      lsSeedData.levelID = seedData.level_id;
      lsSeedData.diff = seedData.diff;
      lsSeedData.matchmaking_id = seedData.matchmaking_id;
      lsSeedData.type = seedData.type;
      lsSeedData.challenge_type = seedData.challenge_type;
      lsSeedData.groupID = seedData.group_id;
      lsSeedData.copyID = seedData.copy_id;
      lsSeedData.firstSceneID = seedData.first_stage_id;
      lsSeedData.sceneBuffList = seedData.scene_bufflist;
      // Each entry-scene buff is added under its item's type; a null or empty list leaves
      // enterSceneBuff as constructed.
      if (seedData.buff_list != null && seedData.buff_list.Count > 0) {
        foreach (BuffItem item in seedData.buff_list) {
          lsSeedData.enterSceneBuff.Add(item.type, item.buff);
        }
      }

      lsSeedData.boss_cur_bedamage = seedData.boss_cur_bedamage;
      lsSeedData.selfSeatid = seedData.self_seat_id;
      lsSeedData.roomID = seedData.room_id;
      lsSeedData.random_seed = seedData.random_seed;
      lsSeedData.frameNo = (uint)seedData.frame_num;
      // Any positive is_reconnect value counts as a reconnect, not just 1.
      lsSeedData.isReconnect = seedData.is_reconnect > 0;
      lsSeedData.copyElapseTime = seedData.copy_elapse_time;
      lsSeedData.lastSceneID = seedData.last_scene_id;
      lsSeedData.nextDoorID = seedData.next_door_id;

      lsSeedData.mythic_level = seedData.mythic_level;
      lsSeedData.towerID = seedData.tower_id;

      lsSeedData.cityID = seedData.heroes_war_city_id;
      lsSeedData.suppress = seedData.heroes_war_suppress;

      lsSeedData.running_hero_difficulty = seedData.running_hero_difficulty;
      lsSeedData.running_hero_boss_hp = seedData.running_hero_boss_hp;

      // The word list is filled only when the server sent one; otherwise it stays as constructed.
      if (seedData.mythic_words != null)
      {
        for (int i = 0; i < seedData.mythic_words.Count; i++)
          lsSeedData.words.Add(seedData.mythic_words[i].word);
      }

      // Defaults to the fighter's view; it is switched to WatchView below only if the local
      // player's record has camp 20.
      lsSeedData.selfView = RoomAngleOfView.ForwardView;
      List<PlayerSeedData> players = seedData.players;
      for (int i = 0; i < players.Count; i++)
      {
        PlayerSeedData playerSeedData = players[i];
        //构造玩家
        LSPlayerSeedData lsPlayerSeedData = new LSPlayerSeedData();
        lsPlayerSeedData.playerGuid = playerSeedData.player_guid;
        lsPlayerSeedData.nPlayerLevel = playerSeedData.level;
        lsPlayerSeedData.headIcon = playerSeedData.head_icon;
        lsPlayerSeedData.sNickName = playerSeedData.nick_name;
        lsPlayerSeedData.designation = playerSeedData.designation;
        lsPlayerSeedData.seatIndex = playerSeedData.seat_index;
        lsPlayerSeedData.fight_score = playerSeedData.fight_score;
        lsPlayerSeedData.camp = playerSeedData.camp;
        // The team camp is taken from whichever player sits in the self seat.
        if (lsPlayerSeedData.seatIndex == seedData.self_seat_id)
          lsSeedData.myTeamCamp = playerSeedData.camp;

        lsPlayerSeedData.nPosIndex = playerSeedData.pos_index;
        lsPlayerSeedData.isRobot = playerSeedData.is_robot;
        lsPlayerSeedData.is_pass_copy = playerSeedData.is_pass_copy;
        lsPlayerSeedData.accessory_info = playerSeedData.accessory_info;
        lsPlayerSeedData.curr_score_show = playerSeedData.curr_score_show;
        lsPlayerSeedData.MaxReviveTimes = (short)playerSeedData.can_revive;
        lsPlayerSeedData.CurReviveTimes = (short)playerSeedData.cur_revive_times;
        lsPlayerSeedData.CurTeamMateReviveTimes = (short)playerSeedData.cur_teammate_revie_times;
        lsPlayerSeedData.ReviveRemainTime = (short)playerSeedData.revive_remain;
        lsPlayerSeedData.ReviveCompState = (byte)playerSeedData.revive_status;
        // Only a status of exactly 1 means revive was given up; every other value reads as false.
        lsPlayerSeedData.GiveUpRevive = playerSeedData.give_up_revive_status == 1;
        lsPlayerSeedData.ReviveItemId = playerSeedData.revive_need_itemId;
        lsPlayerSeedData.reviveNeedItemList = playerSeedData.reviveNeedDiamonds;
        lsPlayerSeedData.masterShowInfo = playerSeedData.master_show_info;
        lsPlayerSeedData.guild_help_num = playerSeedData.guild_support;

        //构造英雄

        List<BuddySeedData> buddysList = playerSeedData.buddys;

        for (int j = 0; j < buddysList.Count; j++)
        {
          BuddySeedData buddySeedData = buddysList[j];
          LSHeroSeedData lsHeroSeedData = new LSHeroSeedData();
          // Each hero repeats its owner's identity fields (guid, camp, name, level, seat,
          // position), so hero code can read them without the player record.
          lsHeroSeedData.playerGuid = playerSeedData.player_guid;

          lsHeroSeedData.heroFight = buddySeedData.fight;
          lsHeroSeedData.buddyGuid = buddySeedData.buddy_guid;
          lsHeroSeedData.camp = playerSeedData.camp;
          lsHeroSeedData.nickName = playerSeedData.nick_name;
          // The hero's designation is the title id from master_show_info, or 0 when that is null,
          // rather than the player-level designation copied earlier.
          lsHeroSeedData.designation = playerSeedData.master_show_info == null ? 0 : playerSeedData.master_show_info.title_id;
          lsHeroSeedData.level = playerSeedData.level;
          lsHeroSeedData.seatIndex = playerSeedData.seat_index;
          lsHeroSeedData.nPosIndex = playerSeedData.pos_index;
          lsHeroSeedData.templateID = buddySeedData.template_id;
          // The team id reuses the player's position index.
          lsHeroSeedData.teamId = playerSeedData.pos_index;
          // The hero stores a bool (any positive value is a robot), while the player record keeps
          // the raw is_robot value.
          lsHeroSeedData.isRobot = playerSeedData.is_robot > 0;
          lsHeroSeedData.sectionId = playerSeedData.section_exp;
          // The peak bonuses come from the battle-level seed, so every hero of every player gets
          // the same values.
          lsHeroSeedData.additional_normal_attack = seedData.peak_normal_attach;
          lsHeroSeedData.additional_skillattack = seedData.peak_skill_attach;
          lsHeroSeedData.additional_normal_def = seedData.peak_normal_defense;
          lsHeroSeedData.additional_skilldef = seedData.peak_skill_defense;
          lsHeroSeedData.additional_hp = seedData.peak_hp;
          // The attack, defense and hp ratios are per player, shared by all of that player's
          // heroes.
          lsHeroSeedData.additional_attack_ratio = playerSeedData.robot_attach_percent;
          lsHeroSeedData.additional_def_ratio = playerSeedData.robot_defense_percent;
          lsHeroSeedData.additional_hp_ratio = playerSeedData.robot_hp_percent;
          lsHeroSeedData.cur_hp_percent = buddySeedData.hp_percent;
          lsHeroSeedData.cur_star = playerSeedData.cur_star;
          lsHeroSeedData.cur_left_star = playerSeedData.cur_left_star;
          lsHeroSeedData.cur_right_star = playerSeedData.cur_right_star;
          lsHeroSeedData.breakthrough = playerSeedData.break_through;
          lsHeroSeedData.rouse = playerSeedData.rouse;
          lsHeroSeedData.buddy_cur_life = buddySeedData.buddy_cur_life;
          lsHeroSeedData.buddy_cur_rage = buddySeedData.buddy_cur_rage;
          lsHeroSeedData.buddy_cur_energy = buddySeedData.buddy_cur_energy;
          lsHeroSeedData.swop_cd = buddySeedData.swop_cd;
          lsHeroSeedData.swop_round = buddySeedData.swop_round;
          lsHeroSeedData.isAutoFight = buddySeedData.is_autofight;
          lsHeroSeedData.isLost = buddySeedData.is_lost;
          lsHeroSeedData.buddy_collect_energy = buddySeedData.buddy_cur_collectEnergy;
          lsHeroSeedData.buddy_collect_energy_step = buddySeedData.buddy_cur_collectEnergy_step;

          // A new list, pre-sized to the source count, so adding to the hero's props does not
          // change the server message's list.
          lsHeroSeedData.props = new List<BattlePropItem>(buddySeedData.props.Count);
          for (int k = 0; k < buddySeedData.props.Count; k++)
          {
            BattlePropItem propItem = buddySeedData.props[k];
            lsHeroSeedData.props.Add(propItem);
          }

          // The passive skill id is set only when the buddy has a passive skill; otherwise the
          // field keeps its default.
          if (buddySeedData.passive_skill != null)
            lsHeroSeedData._passiveSkillID = buddySeedData.passive_skill.id;

          var skills = buddySeedData.skills;
          // Primary skills go to lstSkills and skill2 entries to lst2Skills; each becomes an
          // LSSkillSeed carrying only id, level and cd.
          for (int k = 0; k < skills.Count; k++)
          {
            LSSkillSeed skillSeed = new LSSkillSeed();
            skillSeed.id = skills[k].id;
            skillSeed.level = skills[k].level;
            skillSeed.cd = skills[k].cd;

            lsHeroSeedData.lstSkills.Add(skillSeed);
          }

          var skills2 = buddySeedData.skill2;
          for (int k = 0; k < skills2.Count; k++)
          {
            LSSkillSeed skillSeed = new LSSkillSeed();
            skillSeed.id = skills2[k].id;
            skillSeed.level = skills2[k].level;
            skillSeed.cd = skills2[k].cd;

            lsHeroSeedData.lst2Skills.Add(skillSeed);
          }

          // Despite its name, this holds the buddy's buffs; each becomes a BuddyBuff with id,
          // layer count and time.
          var skillList = buddySeedData.buffList;
          for (int k = 0; k < skillList.Count; k++)
          {
            BuddyBuff buddybuff = new BuddyBuff();
            buddybuff.buffid = skillList[k].buffid;
            buddybuff.layer = skillList[k].layer;
            buddybuff.time = skillList[k].time;
            lsHeroSeedData.BuddyBuffList.Add(buddybuff);
          }

          BuddyAttrTalent buddyAttrTalent = buddySeedData.buddy_talent;
          // Talent ids are copied only when both the talent object and its id list are present.
          if (buddyAttrTalent != null)
          {
            if (buddyAttrTalent.talentids != null)
            {
              for (int k = 0; k < buddyAttrTalent.talentids.Count; k++)
              {
                lsHeroSeedData.talenIDList.Add(buddyAttrTalent.talentids[k]);
              }
            }
          }
          lsHeroSeedData.godWeaponId = buddySeedData.artifact_template_id;
          lsHeroSeedData.godWeaponGrade = buddySeedData.artifact_grade;

          lsHeroSeedData.additonal_skillhurtLv_ration = buddySeedData.artifact_gongji_ratio;

          lsHeroSeedData.fashionAvatarID = buddySeedData.fashion_id;



          lsPlayerSeedData.lstHeros.Add(lsHeroSeedData);
        }

        // The gate list is created only when the server sent gate data; otherwise the field is
        // left untouched.
        if (playerSeedData.gate != null) {
          lsPlayerSeedData.listGateItemInfo = new List<GateItemInfo>();
          foreach (var gateItem in playerSeedData.gate) {
            lsPlayerSeedData.listGateItemInfo.Add(gateItem);
          }
        }
        lsSeedData.listPlayerSeeds.Add(lsPlayerSeedData);

        // Camp 20 marks a spectator, whose guid goes to the watch list; all other camps go to the
        // fighter list. Both store the guid folded to 32 bits.
        if (lsPlayerSeedData.camp == 20)
        {
          //观战比赛数据给以观战模式战队
          lsSeedData.lstWatchPlayerGuid.Add(LSMathUtil.BitConvertUInt32(lsPlayerSeedData.playerGuid));
        }
        else
        {
          lsSeedData.lstPlayerGuid.Add(LSMathUtil.BitConvertUInt32(lsPlayerSeedData.playerGuid));
        }


        //当前玩家基础信息
        if (lsPlayerSeedData.seatIndex == lsSeedData.selfSeatid)
        {
          // When the local player is a spectator, the room view switches to WatchView.
          if (lsPlayerSeedData.camp == 20)
          {
            lsSeedData.selfView = RoomAngleOfView.WatchView;
          }
          //当前玩家身份
          lsSeedData.playerGuid = playerSeedData.player_guid;
          // The local player record is the same object already added to listPlayerSeeds.
          lsSeedData.lsLocalPlayerSeedData = lsPlayerSeedData;
        }
      }

      //这个为了帧同步处理，所有参战1-8号位玩家guid在前，1-3号位观战guid在后面，这样有个规律
      int totalPlayer = lsSeedData.lstPlayerGuid.Count + lsSeedData.lstWatchPlayerGuid.Count;
      // Seats are walked from 0 up to the combined fighter and spectator count, so allUserId is
      // ordered by seat. For example, fighters in seats 0 and 1 plus a spectator in seat 2 give
      // [g0, g1, g2]. A seat with no match contributes the folded value of 0.
      for (int i = 0; i < totalPlayer; ++i) {
        long playerGuid = GetPlayerGuidBySeat(seedData, i);
        lsSeedData.allUserId.Add(LSMathUtil.BitConvertUInt32(playerGuid));
      }

      return lsSeedData;
    }

    /// <summary>
    /// Searches players first, then watchers, and returns the guid of the first entry whose seat
    /// index equals seat, or 0 when nothing matches.
    /// </summary>
    public static long GetPlayerGuidBySeat(BattleSeedData seedData, int seat)
    {
      foreach (var i in seedData.players)
      {
        if (i.seat_index == seat)
        {
          return i.player_guid;
        }
      }

      foreach (var i in seedData.watchers)
      {
        if (i.seat_index == seat)
        {
          return i.player_guid;
        }
      }

      return 0;
    }
  }
}
