/*
 * Sends guide events for the local player's entity, using trigger data fetched from the guide
 * manager for the current scene. Each entry's isEnterTrigger selects when its event fires. Value 0
 * fires on entry in PostInit, 1 fires when the data is cleared on destroy or recycle, and 2 fires
 * once when the entity comes within 0.5 of the entry's target position. m_isTrigger keeps a fired
 * flag per entry, and a scene change reloads the data and resets the flags. SkillFinish fires the
 * events configured for a finished skill sort.
 */
using System.Collections.Generic;
using GameData;
using DeepCopy;
using protocol;

namespace BattleLogic
{
	[Snapshot]
	public class LSEntityTriggerComp : LSLogicComponent
	{
		private List<EntityTriggerData> m_MyTriggerData = null;
		private List<SkillFinishTriggerData> m_skillFinishTriggerData = null;
		/// <summary>
		/// One flag per m_MyTriggerData entry at the same index; InitData rebuilds it whenever the
		/// data is reloaded.
		/// </summary>
		private List<bool> m_isTrigger = new List<bool>();
		/// <summary>
		/// The scene the data was loaded for; a mismatch in Update causes a reload.
		/// </summary>
		private int m_lastStageId = 0;

		public override void Init(LSGame game, object obj)
		{
			base.Init(game, obj);
			InitData();
		}

		public override void InitOnGetFromPool(object obj)
		{
			InitData();
		}

		public override void ResetOnRecycleByPool()
		{
			ClearMyTriggerData();
			m_isTrigger.Clear();
			m_lastStageId = 0;
		}

		public override void PostInit()
		{
			base.PostInit();

			EntityEnter();
		}

		public override void Update()
		{
            if (OptimizationSwitch.cpu_caculate)
            {
                OnUpdate_opt();
            }
            else
            {
                OnUpdate();
            }

		}

		private void OnUpdate()
		{
			// The scene changed, so the data and fired flags are reset before any distance check.
			if (m_lastStageId != game.GameModel.SceneID)
			{
				InitData();
			}
			if (m_MyTriggerData != null)
			{
				var iter = m_MyTriggerData.GetEnumerator();
				int i = -1;
				while (iter.MoveNext())
				{
					i++;
					// A type 2 entry fires once per load, because its flag blocks repeats until
					// InitData clears it.
					if (iter.Current.isEnterTrigger == 2)
					{
						if (!m_isTrigger[i] && LVector3.Distance(iter.Current.targetPosition, Parent.Visual.GetU3DPos()) < 0.5f)
						{
							game.GuideManager.BroadCastGuidEvent(iter.Current.EventId);
							m_isTrigger[i] = true;
						}
					}
				}
			}
			base.Update();
		}
        private void OnUpdate_opt()
        {
            if (m_lastStageId != game.GameModel.SceneID)
            {
                InitData();
            }
            if (m_MyTriggerData != null)
            {
                var iter = m_MyTriggerData.GetEnumerator();
                int i = -1;
                while (iter.MoveNext())
                {
                    i++;
                    if (iter.Current.isEnterTrigger == 2)
                    {
                        // Comparing the squared distance with 0.25 matches the 0.5 radius used in
                        // OnUpdate without taking a square root.
                        if (!m_isTrigger[i] && LVector3.Distance_squared(iter.Current.targetPosition, Parent.Visual.GetU3DPos()) < 0.25f)
                        {
                            game.GuideManager.BroadCastGuidEvent(iter.Current.EventId);
                            m_isTrigger[i] = true;
                        }
                    }
                }
            }
        }

		public override void Destroy()
		{
			ClearMyTriggerData();

			base.Destroy();
		}

		private void ClearMyTriggerData()
		{
			if (m_MyTriggerData != null)
			{
				var iter = m_MyTriggerData.GetEnumerator();
				while (iter.MoveNext())
				{
					// Type 1 entries fire when the data is dropped. The list is then nulled, so a
					// second call sends nothing.
					if (iter.Current.isEnterTrigger == 1)
					{
						game.GuideManager.BroadCastGuidEvent(iter.Current.EventId);
					}
				}
				m_MyTriggerData = null;
			}
		}

		public override void AttachToWorld()
		{
			base.AttachToWorld();
		}

		public override void DetachFromWorld()
		{
			base.DetachFromWorld();
		}

		public void EntityEnter()
		{
			SetDoEventReturnFlag(false);
			if (m_MyTriggerData != null)
			{
				var iter = m_MyTriggerData.GetEnumerator();
				while (iter.MoveNext())
				{
					if (iter.Current.isEnterTrigger == 0)
					{
						game.GuideManager.BroadCastGuidEvent(iter.Current.EventId);
					}
				}
			}
		}

		private void InitData()
		{
			m_isTrigger.Clear();
			m_lastStageId = game.GameModel.SceneID;
			// Only the local player loads entity trigger data; for other entities the field keeps
			// its previous value, null on a fresh instance.
			if (Parent.IsLocalPlayer)
				m_MyTriggerData = game.GuideManager.GetEntityTriggerData(0, game.GameModel.SceneID);

			// Skill-finish data is loaded for every entity, local or not.
			m_skillFinishTriggerData = game.GuideManager.GetSkillTriggerData();

			if (m_MyTriggerData != null)
			{
				var iter = m_MyTriggerData.GetEnumerator();
				while (iter.MoveNext())
				{
					m_isTrigger.Add(false);
				}
			}
		}

		public void SkillFinish(int skillSort)
		{
			SetDoEventReturnFlag(false);
			if (m_skillFinishTriggerData != null)
			{
				for (int i = 0; i < m_skillFinishTriggerData.Count; i++)
				{
					// Every matching entry fires both its guide event and the messenger broadcast,
					// so duplicate skill sorts fire more than once.
					if (skillSort == m_skillFinishTriggerData[i].nSkillSort)
					{
						game.GuideManager.BroadCastGuidEvent(m_skillFinishTriggerData[i].nEventID);
						Global.Messenger.Broadcast<bool>(MessengerEventDef.BrodeFirstDeadCard, false);
					}
				}
			}
		}
		
		public override void Overwrite(LSComponent other)
		{
            if (LSBase.HasOverwrite(this))
                return;

			if (other is LSEntityTriggerComp) 
			{
				var com = other as LSEntityTriggerComp;
				if (com.m_MyTriggerData == null)
				{
					m_MyTriggerData = null;
				}
				else
				{
					if (m_MyTriggerData == null)
						m_MyTriggerData = new List<EntityTriggerData>();
					GameDataExtension.Overwrite(m_MyTriggerData, com.m_MyTriggerData);
				}
				if (com.m_skillFinishTriggerData == null)
				{
					m_skillFinishTriggerData = null;
				}
				else
				{
					if (m_skillFinishTriggerData == null)
						m_skillFinishTriggerData = new List<SkillFinishTriggerData>();
					GameDataExtension.Overwrite(m_skillFinishTriggerData, com.m_skillFinishTriggerData);
				}
				if (com.m_isTrigger == null)
				{
					m_isTrigger = null;
				}
				else
				{
					if (m_isTrigger == null)
						m_isTrigger = new List<bool>();
					GameDataExtension.Overwrite(m_isTrigger, com.m_isTrigger);
				}
				m_lastStageId = com.m_lastStageId;
			}

			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
