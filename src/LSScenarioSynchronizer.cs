/*
 * Holds scenario actions back until a matching completion command arrives, then plays them on each
 * lockstep tick. Active subscribes to scenario-action creation, everybody commands and forced
 * scenario end. Each created action becomes one ScenarioSyncAction keyed by scenario id, step
 * index, action index and create type, and duplicate keys are ignored. A ScenaePerformOk command
 * is forwarded to every pending entry; the entry whose key matches marks the sending seat and lets
 * its action start on the next UpdateLockstep. Entries live until RemoveSyncAction, Stop, a forced
 * end or Deactive clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using libLockstep;
using Tableload;
using protocol;
using GameData;

namespace BattleLogic
{
	/// <summary>
	/// 剧情同步器
	/// </summary>
	class LSScenarioSynchronizer : LSBase
	{
		/// <summary>
		/// 剧情是否已完成同步 同步中
		/// </summary>
		class ScenarioSyncAction : LSBase
		{
			//剧情ID
			public int id;
			//第几个步骤
			public byte stepIndex;
			//第几个表演体
			public byte actionIndex;

			//普通剧情 结束剧情 firstEnter剧情
			public byte createType = 0;
			/// <summary>
			/// Created from the actor unit's show type in the constructor; Update starts it once
			/// and then updates it on every tick.
			/// </summary>
			LSScenarioAction action;
			ActorUnit actorUnit;

			int selfSeatID = 0;

			/// <summary>
			/// One flag per seat 0..playerCount-1; a ScenaePerformOk from a seat outside that range
			/// throws KeyNotFoundException.
			/// </summary>
			Dictionary<int, bool> dictSync = new Dictionary<int, bool>();
			bool isAllFinished = false;
			public ScenarioSyncAction(LSGame game, int scenarioID, byte stepIndex, byte actionIndex, int playerCount,int selfSeatID, byte createType)
			{
				this.game = game;
				this.createType = createType;

				this.selfSeatID = selfSeatID;
				this.id = scenarioID;
				this.stepIndex = stepIndex;
				this.actionIndex = actionIndex;

				dictSync.Clear();
				for (int i = 0; i < playerCount; ++i)
				{
					dictSync.Add(i, false);
				}

				ShowType showType = ShowType.DialogType;

				var scenarioUnit = GameData.DataLayer.Instance.scenarioData.GetScenarioUnit(scenarioID);
				if (scenarioUnit == null)
				{
					throw new Exception("not find scenario id = " + scenarioID);
				}
				// createType 0 reads the regular listStep, and any other value reads listEndStep.
				// Out-of-range step or action indices throw, so a bad creation event stops before
				// the entry is added to the list.
				if (createType == 0)
				{
					if (stepIndex >= scenarioUnit.listStep.Count)
					{
						throw new Exception("out of range scenario step id = " + scenarioID + " stepIndex=" + stepIndex);
					}

					var step = scenarioUnit.listStep[stepIndex];
					if (actionIndex >= step.listActorUnit.Count)
					{
						throw new Exception("out of range scenario actionIndex id = " + scenarioID + " stepIndex:"+ stepIndex+ " actionIndex=" + actionIndex);
					}

					this.actorUnit = step.listActorUnit[actionIndex];
				}
				else
				{
					if (stepIndex >= scenarioUnit.listEndStep.Count)
					{
						throw new Exception("out of range scenario end step id = " + scenarioID + " stepIndex=" + stepIndex);
					}

					var step = scenarioUnit.listEndStep[stepIndex];
					if (actionIndex >= step.listActorUnit.Count)
					{
						throw new Exception("out of range scenario end actionIndex id = " + scenarioID + " stepIndex:" + stepIndex + " actionIndex=" + actionIndex);
					}

					this.actorUnit = step.listActorUnit[actionIndex];
				}
                
				showType = (ShowType)actorUnit.nShowType;

				action = LSScenarioActionFactory.CreateScenarioAction(game, showType);
			}

			/// <summary>
			/// 检查是否当前表演已完成
			/// </summary>
			public void CheckIsAllFinish()
			{
				// Sets isAllFinished as soon as one seat has reported, or is flagged by the
				// scenario manager as skipped or offline; the loop stops at the first such seat.
				bool allTrue = false;
				var enumerator = dictSync.GetEnumerator();
				while (enumerator.MoveNext())
				{
					int seatIndex = enumerator.Current.Key;
					if (enumerator.Current.Value == true
						|| game.scenarioManager.IsSeatSkipOrOffline(seatIndex))      //----当有人掉线的时候，所有终端直接执行事件（解决等待）
					{
						allTrue = true;
						break;
					}
				}

				if (allTrue)
				{
					isAllFinished = true;
				}
			}

			public void SetSyncActionFinished(int seatIndex,  int scenarioID, byte stepIndex, byte actionIndex, byte createType)
			{
				// All four key parts must match. The first report from any seat sets
				// isAllFinished, so one seat's report is enough to start the action.
				if (id == scenarioID && this.stepIndex == stepIndex && this.actionIndex == actionIndex && this.createType == createType)
				{
					if (dictSync[seatIndex] == false)
					{
						dictSync[seatIndex] = true;
						isAllFinished = true;
					}

				}  
			}

			public void Update()
			{
				if (isAllFinished && action != null)
				{
					// The IsStarted check lets Start receive the actor unit only once, however
					// many ticks follow.
					if (action.IsStarted() == false)
					{
						action.Start(actorUnit, id, stepIndex, actionIndex, createType);
					}

					action.Update();

				}
			}
		}

		List<ScenarioSyncAction> lstScenarioSyncAction = new List<ScenarioSyncAction>();

		int playerCount = 0;
		int selfSeatID = 0;

		public LSScenarioSynchronizer(LSGame game) : base(game)
		{
		}

		public void Active(int playerCount, int selfSeatID)
		{
			this.playerCount = playerCount;
			this.selfSeatID = selfSeatID;

			// Active and Deactive have to be paired: a second Active without a Deactive in between
			// adds each handler again.
			game.GameDelegate.OnScenarioActionCreate += OnScenarioActionCreate;

			lstScenarioSyncAction.Clear();

			game.Main_EntityWorld.CommandManager.OnEverybodyCommand += OnEverybodyCommand;

			game.GameDelegate.OnScenarioForceEnd += OnScenarioForceEnd;
		}

		public void Deactive()
		{
			game.GameDelegate.OnScenarioActionCreate -= OnScenarioActionCreate;
			lstScenarioSyncAction.Clear();
			game.Main_EntityWorld.CommandManager.OnEverybodyCommand -= OnEverybodyCommand;
			game.GameDelegate.OnScenarioForceEnd -= OnScenarioForceEnd;
		}

		public void UpdateLockstep()
		{
			for (int i = 0; i < lstScenarioSyncAction.Count; ++i)
			{
				lstScenarioSyncAction[i].Update();
			}
		}

		//通知剧情终止
		private void OnScenarioForceEnd()
		{
			lstScenarioSyncAction.Clear();
		}

		/// <summary>
		/// 其他人的消息
		/// </summary>
		/// <param name="seatIndex"></param>
		/// <param name="cmd"></param>
		private void OnEverybodyCommand(int seatIndex, Command cmd)
		{
			// Commands are ignored while no scenario is active, so a report that arrives then does
			// not reach the pending entries and their actions keep waiting.
			if (game.scenarioManager.IsScenarioActive() == false)
				return;

			if(cmd.type == (int)OneTimeCommandType.ScenaePerformOk)
			{ 
				for (int i = 0; i < lstScenarioSyncAction.Count; ++i)
				{
					lstScenarioSyncAction[i].SetSyncActionFinished(seatIndex, cmd.scenarioID, cmd.scenarioStepIndex, cmd.scenarioActionIndex,cmd.scenarioCreateType);
				}
			}
			else if(cmd.type == (int)OneTimeCommandType.ScenaePerformSkip)
			{
			}
		}

		/// <summary>
		/// 移出同步
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <param name="stepIndex"></param>
		/// <param name="actionIndex"></param>
		public void RemoveSyncAction(int scenarioID, byte stepIndex, byte actionIndex, byte createType)
		{
			// Removes every entry with the same four-part key; a key with no match leaves the list
			// unchanged.
			lstScenarioSyncAction.RemoveAll(a => a.id == scenarioID && a.stepIndex == stepIndex && a.actionIndex == actionIndex && a.createType == createType);
		}

		/// <summary>
		/// 移出剧情控制器
		/// </summary>
		public void Stop()
		{
			lstScenarioSyncAction.Clear();
		}

		/// <summary>
		/// 是否包含了同步
		/// </summary>
		private bool IsContainsSyncAction(int scenarioID, byte stepIndex, byte actionIndex, byte createType)
		{
			bool isSame = false;
			for (int i = 0; i < lstScenarioSyncAction.Count; ++i)
			{
				ScenarioSyncAction action = lstScenarioSyncAction[i];

				if (action.id == scenarioID &&
					action.stepIndex == stepIndex &&
					action.actionIndex == actionIndex &&
					action.createType == createType)
				{
					isSame = true;
					break;
				}
			}

			return isSame;
		}

		/// <summary>
		/// 接到指令通知可以开始执行当前剧情动作
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <param name="stepIndex"></param>
		/// <param name="actionIndex"></param>
		private void OnScenarioActionCreate(int scenarioID, byte stepIndex, byte actionIndex, byte createType)
		{
			// Repeated creation events for a key already tracked are ignored, so that entry's seat
			// flags are not reset.
			if (IsContainsSyncAction(scenarioID, stepIndex, actionIndex, createType))
				return;

			var item = new ScenarioSyncAction(game, scenarioID, stepIndex, actionIndex, playerCount,selfSeatID, createType);
			lstScenarioSyncAction.Add(item);
		}
	}
}
