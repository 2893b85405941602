/*
 * Buff that resizes the owner's model while active, based on one integer parameter and the stack
 * count. On enter, it sets a model-scale modifier under key 1 when the entity has a Visual. On
 * exit, it clears that same key under the same condition.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_Scale : LSBuffComponent
    {
        int value = 0;

        public override void OnInit(LSGame game, string[] param)
        {
            //scale
            base.OnInit(game, param);

            if (param != null)
            {
                value = int.Parse(param[0]);
                return;
            }
            else
            {
                throw new Exception($"buffid:{Parent.buffId} AttributeEff字段配置错误");
            }
        }

        public override void OnEnter()
        {
            if (EntityLogic.Visual != null)
            {
                // Scale is built on a base of 10000: value 5 with 2 stacks gives 2 * 10 * 5 +
                // 10000 = 10100, and value 0 leaves it at 10000.
                EntityLogic.Transform.ModifyModelScale(1, Parent.overlayCount * 10 * value + 10000);
            }
        }

        public override void OnExit()
        {
            if (EntityLogic.Visual != null)
            {
                EntityLogic.Transform.ClearModelScale(1);
            }
        }


        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_Scale)
            {
                var o = other as LSBuff_Scale;
                value = o.value;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
