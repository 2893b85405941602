/*
 * Battle result records for a three-versus-three match: one player's side, kills, deaths, towers,
 * score and hero, plus a small item record with an id and a damage total. Each class copies itself
 * from another instance of the same type through Overwrite.
 */
using System;
using GFramework;

namespace BattleLogic
{
    public class LocalMoba3v3Log : ISnapshotData
    {
        public Int32 camp = 0; //阵营
        public Int32 break_towers = 0;		//击毁防御塔
        public Int32 dead_count = 0;//被击杀次数
        public Int32 is_mvp = 0; //是否本局mvp
        public Int32 kill_count = 0;//击杀数
        public Int64 player_id = 0; //玩家ID
        public Int32 super_kill_times = 0; //终结
        public Single score = 0; //比赛得分

        public Boolean isLocalPlayer = false; //是否本地玩家
        public String playerName;
        public bool allyCamp = false; //是否我的阵营
        public Int32 templateid = 0; //英雄ID
        public Int32 friend_status = 0;

        /// <summary>
        /// Copies every field from other in declaration order, then calls Overwrite_Custom with the
        /// same source. It returns before copying anything when OverwriteManager.HasOverwrite
        /// reports this instance. playerName is a reference copy of the same string.
        /// </summary>
        public virtual void Overwrite(LocalMoba3v3Log other){			if(OverwriteManager.HasOverwrite (this))return;
			camp = other.camp;
			break_towers = other.break_towers;
			dead_count = other.dead_count;
			is_mvp = other.is_mvp;
			kill_count = other.kill_count;
			player_id = other.player_id;
			super_kill_times = other.super_kill_times;
			score = other.score;
			isLocalPlayer = other.isLocalPlayer;
			playerName = other.playerName;
			allyCamp = other.allyCamp;
			templateid = other.templateid;
			friend_status = other.friend_status;			Overwrite_Custom (other);}
    }

    public class MagicItem : ISnapshotData
    {
        public Int32 id;
        public Int64 damage;

        public virtual void Overwrite(MagicItem other){			if(OverwriteManager.HasOverwrite (this))return;
			id = other.id;
			damage = other.damage;			Overwrite_Custom (other);}
    }

}
