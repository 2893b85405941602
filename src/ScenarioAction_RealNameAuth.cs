/*
 * Waits for EVENT_REAL_NAME_AUTH_END before reporting the step. Guests (bGuest 1), and any case
 * where m_bUseIxvovelLogin is off, finish at once.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_RealNameAuth : ScenarioAction
    {
        public ScenarioAction_RealNameAuth(LSGame game)
			: base(game)
		{

		}

		protected override void OnStart(ActorUnit actorUnit)
		{
			if(Config.bGuest == 1 || !Config.m_bUseIxvovelLogin)
			{
				isFinished = true;
				return;
			}
			AddListener(DgMsgID.EVENT_REAL_NAME_AUTH_END, OnRealNameAuthEnd);
		}

		public void OnRealNameAuthEnd()
		{
			InputScenarioCmd();
			RemoveListener(DgMsgID.EVENT_REAL_NAME_AUTH_END, OnRealNameAuthEnd);
		}

    }
}
