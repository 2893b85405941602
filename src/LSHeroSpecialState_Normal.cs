/*
 * Serves as the resting child of LSHeroSpecialState. The parent selects it at init and returns to
 * it when hypnotism ends or a hit interrupts it, and LSHeroSpecialState_Aeration moves here when
 * its keep time runs out. Its begin, end and update hooks only forward to the base class.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroSpecialState_Normal : LSEntityState
    {

        public LSHeroSpecialState_Normal()
        {

        }

        public LSHeroSpecialState_Normal(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        public LSHeroSpecialState_Normal(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {

        }


        protected override void OnStateInit()
        {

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

        /// <summary>
        /// The class has no fields, so only the base and custom copies apply.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroSpecialState_Normal)
            {
                LSHeroSpecialState_Normal o = other as LSHeroSpecialState_Normal;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
