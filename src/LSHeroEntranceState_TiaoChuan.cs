/*
 * Provides the TiaoChuan entrance sub-state that LSHeroEntranceState_Leave registers and enters
 * with its entrance settings. Its begin, update and end hooks are empty, so it only forwards
 * initialization and destruction to the base class.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroEntranceState_TiaoChuan : LSEntityEntranceState
    {
        public LSHeroEntranceState_TiaoChuan()
        {
        }
        public LSHeroEntranceState_TiaoChuan(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {

        }
        protected override void OnUpdate()
        {

        }
        protected override void OnStateEnd()
        {

        }
        protected override void OnStateDestroy()
        {
            base.OnStateDestroy();
        }

        /// <summary>
        /// The class has no fields of its own, so only the base and custom copies do any work here.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroEntranceState_TiaoChuan)
            {
                LSHeroEntranceState_TiaoChuan o = other as LSHeroEntranceState_TiaoChuan;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
