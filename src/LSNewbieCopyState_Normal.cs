/*
 * Normal play sub-state for a newbie copy: an LSCopyState that adds no behaviour of its own, since
 * every override only calls the base.
 */
using GameData;
using UnityEngine;
using libLockstep;

namespace BattleLogic
{
    public class LSNewbieCopyState_Normal : LSCopyState
    {
        /// <summary>
        /// Passes null as the fourth LSCopyState constructor argument.
        /// </summary>
        public LSNewbieCopyState_Normal(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
    }
}
