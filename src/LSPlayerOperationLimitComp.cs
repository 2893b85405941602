/*
 * Restricts which input keys an entity may use through an optional whitelist of key codes. A null
 * list allows every key, an empty list blocks all of them, and otherwise only listed keys pass.
 * CheckCanUse answers for single keys, and CheckInput zeros the joystick direction components
 * whose key is not listed.
 */
using System.Collections.Generic;
using GameData;
using DeepCopy;
using protocol;

namespace BattleLogic
{
	[Snapshot]
	public class LSPlayerOperationLimitComp : LSLogicComponent
	{
		/// <summary>
		/// Null means no restriction; it is set by Init, pool reuse, SetUseKey and
		/// SetAllUseKeyEnable.
		/// </summary>
		private List<int> m_canUseKeyList = null;

		public override void Init(LSGame game, object obj)
		{
			base.Init(game, obj);
			if (obj == null )
				return;

			m_canUseKeyList = obj as List<int>;
		}

		public override void PostInit()
		{
			base.PostInit();
		}

		public override void InitOnGetFromPool(object obj)
		{
			// Any argument that is not a List<int>, including null, leaves no restriction.
			m_canUseKeyList = obj as List<int>;
		}

		public override void ResetOnRecycleByPool()
		{
			m_canUseKeyList = null;
		}

		public override void Update()
		{
			base.Update();
		}

		public override void Destroy()
		{
			base.Destroy();
		}

		public override void AttachToWorld()
		{

			base.AttachToWorld();
		}

		public override void DetachFromWorld()
		{

			base.DetachFromWorld();
		}

		public void SetUseKey(List<int> _list)
		{
			m_canUseKeyList = _list;
		}

		public bool CheckCanUse(InputKeyDefine _input)
		{
			// During the switch brother's skill switch every key is refused, even when no
			// whitelist is set.
			if (this.Parent.SwitchBrother != null && this.Parent.SwitchBrother.m_bInSkillSwitch)
			{
				return false;
			}

			int key = (int)_input;
			if (m_canUseKeyList == null)
				return true;
			if (m_canUseKeyList.Contains(key))
				return true;	
			if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
			{
				game.DebugLogger.LogDebug("CheckCanUse false=" + _input.ToString(),
				                           Parent.EntityWorld, GameLogModule.lockstep);
			}
			return false;
		}

		/// <summary>
		/// With only IV_JOYSTICK_UP listed, (3, 0, -2) becomes zero, because negative z needs DOWN
		/// and positive x needs RIGHT. The y component is never changed.
		/// </summary>
		public void CheckInput(ref LSVector dir)
		{
			if (dir == LSVector.Zero)
				return;

			if (m_canUseKeyList == null)
				return;
			int key = (int)InputKeyDefine.IV_JOYSTICK_DOWN;
			if (!m_canUseKeyList.Contains(key) && (dir.z < 0))
			{
				dir.z = 0;
			}
			key = (int)InputKeyDefine.IV_JOYSTICK_UP;
			if (!m_canUseKeyList.Contains(key) && (dir.z > 0))
			{
				dir.z = 0;
			}
			key = (int)InputKeyDefine.IV_JOYSTICK_RIGHT;
			if (!m_canUseKeyList.Contains(key) && (dir.x > 0))
			{
				dir.x = 0;
			}
			key = (int)InputKeyDefine.IV_JOYSTICK_LEFT;
			if (!m_canUseKeyList.Contains(key) && (dir.x < 0))
			{
				dir.x = 0;
			}
			if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
			{
				game.DebugLogger.LogDebug("CheckInput x=" + dir.x + " z=" + dir.z,
												  Parent.EntityWorld, GameLogModule.lockstep);
			}
		}

		public void SetAllUseKeyEnable(bool enable)
		{
			// 开启使用
			if (enable)
			{
				m_canUseKeyList = null;
			}
			// 全部禁用
			else
			{
				// An empty list rather than null, so CheckCanUse and CheckInput block every key.
				m_canUseKeyList = new List<int>(0);
			}
		}

		public override void Overwrite(LSComponent other)
		{
            if (LSBase.HasOverwrite(this))
                return;

			if (other is LSPlayerOperationLimitComp) 
			{
				var com = other as LSPlayerOperationLimitComp;
				if (com.m_canUseKeyList == null)
				{
					m_canUseKeyList = null;
				}
				else
				{
					if (m_canUseKeyList == null)
						m_canUseKeyList = new List<int>();
					GameDataExtension.Overwrite(m_canUseKeyList, com.m_canUseKeyList);
				}
			}

			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
