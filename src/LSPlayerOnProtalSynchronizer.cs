/*
 * Waits until every seat has stepped onto a portal, then fires OnPortalSwitch with the door id.
 * Start seeds one not-done flag per seat. PlayerOnProtal messages and player deaths mark seats
 * done through SetOnProtal, which mirrors the flag onto the seat's ally team through a logic
 * command and raises OnSomeOneOnProtal. Once any seat is done, UpdateLockstep counts ticks; the
 * switch fires when all flags are set or after TIME_OUT ticks, whichever comes first. The status
 * then stays Confirmed until the next Start.
 */
using System;
using System.Collections.Generic;
using libLockstep;
using Tableload;
using protocol;
using GameData;


namespace BattleLogic
{
	/// <summary>
	/// 玩家切换场景时的同步
	/// 只有所有玩家全部就绪才能传送 或者有一部分人超时(服务器数据超时，主由服务器超时)
	/// </summary>
	class LSPlayerOnProtalSynchronizer : LSBase
	{
		/// <summary>
		///全部人就绪 
		/// </summary>
		/// <param name="doorID"></param>
		public delegate void Delegate_OnPortalSwitch(int doorID);
		public Delegate_OnPortalSwitch OnPortalSwitch;

		/// <summary>
		/// 有人就绪
		/// </summary>
		/// <param name="seatIndex"></param>
		public delegate void Delegate_OnSomeOneOnProtal(int seatIndex);
		public Delegate_OnSomeOneOnProtal OnSomeOneOnProtal;

		enum Status
		{
			NoneOnPortal,
			PartlyOnPortal,
			Confirmed
		}

		/// <summary>
		/// Keys are seat indices 0..playerCount-1; SetOnProtal indexes the dictionary directly, so
		/// a seat that Start did not add throws KeyNotFoundException.
		/// </summary>
		Dictionary<int, bool> dictOnProtalFinish = new Dictionary<int,bool>();
		private int doorID;
		Status status = Status.NoneOnPortal;

		int timeOutAccTime = 0;
		/// <summary>
		/// 10 × Config.FRAME_RATE ticks, counted only while status is PartlyOnPortal, so the
		/// timeout can fire only once per Start.
		/// </summary>
		readonly int TIME_OUT = 10 * Config.FRAME_RATE;

		public LSPlayerOnProtalSynchronizer(LSGame game) 
			: base(game)
		{
			RegisterMsg<int, Int64>((int)MsgID.PlayerOnProtal, OnPlayerOnProtal);

			RegisterMsg<LSEntity, LSEntity>((int)MsgID.PlayerEntityDead, OnPlayerEntityDead);
		}

		/// <summary>
		/// 开始 准备传送指定数量的玩家
		/// </summary>
		/// <param name="playerCount">玩家数量</param>
		public void Start(int playerCount)
		{
			dictOnProtalFinish.Clear();
			for (int i = 0; i < playerCount; ++i)
			{
				dictOnProtalFinish.Add(i, false);

				SetPlayerTeamState((UInt16)i, false);
			}
			timeOutAccTime = 0;
			status = Status.NoneOnPortal;
		}

		private void SetPlayerTeamState(UInt16 seatIndex, bool isFinish)
		{
			LogicCommand logicCommand = new LogicCommand();
			logicCommand.args = new object[] { seatIndex, isFinish };
			// The change is scheduled for the next frame rather than applied now, so the team flag
			// goes through the logic-command path on the frame after the call.
			logicCommand.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
			logicCommand.onCallback = ((LSEntityWorld entityWorld, 	object[] args) =>
			{
				if (args == null)
					return;

				int count = 0;
				UInt16 seatIndexTmp = (UInt16)args[count++];
				bool isFinish = (bool)args[count++];

				LSPlayerTeam playerTeam = entityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams(seatIndexTmp);
				if (playerTeam != null)
				{
					playerTeam.OnProtalFinish = isFinish;
				}
			});

			game.ProcessGameMsg<LogicCommand>(null, (EntityMessage)SocketMsgID.Logic, logicCommand);
		}

		private void SetOnProtal(int seatIndex)
		{
			// Repeat reports for a seat that is already done do nothing, so the callback fires at
			// most once per seat per Start.
			if (dictOnProtalFinish[seatIndex] == false)
			{
				dictOnProtalFinish[seatIndex] = true;

				SetPlayerTeamState((ushort)seatIndex, true);

				if (OnSomeOneOnProtal != null)
				{
					OnSomeOneOnProtal(seatIndex);
				}

				bool allTrue = true;
				var enumerator = dictOnProtalFinish.GetEnumerator();
				while(enumerator.MoveNext())
				{
					if (enumerator.Current.Value == false)
					{
						allTrue = false;
						break;
					}
				}

				if (allTrue)
				{
					if (status != Status.Confirmed)
						SwitchPortal();
				}
				else if (status != Status.Confirmed)
				{
					status = Status.PartlyOnPortal;
				}
			}
		}

		public void UpdateLockstep()
		{
			if (status == Status.PartlyOnPortal)
			{
				++timeOutAccTime;
				if (timeOutAccTime >= TIME_OUT)
				{
					SwitchPortal();
					timeOutAccTime = 0;
				}
			}
		}

		/// <summary>
		/// 执行切换场景
		/// </summary>
		public void SwitchPortal()
		{
			status = Status.Confirmed;
			if (OnPortalSwitch != null)
			{
				OnPortalSwitch(doorID);
			}
		}

		public void OnPlayerOnProtal(int seatIndex, Int64 doorID)
		{
			// The last reported door id wins; SwitchPortal passes whatever is stored when it
			// fires.
			this.doorID = (int)doorID;
            
			SetOnProtal(seatIndex);
            CheckDeathPayer();
			SetDoEventReturnFlag(false);
		}
		private void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
		{
			if (status == Status.PartlyOnPortal)
			{
                CheckDeathPayer();
			}
		}
        
        //检测并置玩家设置死亡检查
        private void CheckDeathPayer()
        {
             //检查玩家是否都死亡了
             var players = game.Main_EntityWorld.EntityCollection.Player;
            // Player entities that still exist but are not alive count as having reached the
            // portal.
            for (int i = 0; i < players.Count; i++)
            {
                //死亡玩家设置完成传送门状态
                if (!players[i].Attribute.IsAlive)
                {
                    SetOnProtal(players[i].SeatIndex);
                }                    
            }
            
            //由于玩家本身死亡的话，实体不存在，即使实体数表中也不存在了。不能根据实体数量来计算死亡玩家。所以 需要根据设置表一次判断
            var deadSeats = new List<int>(4);
            // Seats are collected first so that SetOnProtal, which writes to dictOnProtalFinish,
            // is not called while this loop enumerates it. A seat whose team has every member dead
            // counts as done even when it has no entity left.
            foreach (var item in dictOnProtalFinish)
            {
             if (!item.Value)
             {
				 LSPlayerTeam playerTeam = game.Main_EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((UInt16)item.Key);
				 if (playerTeam != null && playerTeam.IsAllMemberDead())
				 {
					 deadSeats.Add(item.Key);
				 }
             }
            }
        
           for (int i = 0; i < deadSeats.Count; i++)
           {
              SetOnProtal(deadSeats[i]);
           }

        }
	}
}
