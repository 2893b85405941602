/*
 * Removes a configured list of buffs from the owner once, at the moment this buff starts. OnInit
 * reads every parameter as a buff ID, and OnEnter passes each one to OnRemoveBuff in order.
 * Update, tick and exit do nothing.
 */
using GameData;
using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 触发时移除配置的多个Buff
    /// </summary>
    [Snapshot]
    public class LSBuff_BuffRemove : LSBuffComponent
    {
        private List<int> buffIDs;
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            // With no parameters buffIDs stays null and OnTrigger has nothing to remove.
            if (param != null && param.Length >= 1)
            {
                // Any non-numeric parameter makes int.Parse throw here.
                buffIDs = new List<int>();
                for(int i = 0; i< param.Length;i++)
                    buffIDs.Add(int.Parse(param[i]));
            }
        }

        public override void OnEnter()
        {
            OnTrigger();
        }

        public override void OnUpdate()
        {
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
        }

        private void OnTrigger()
        {
            if (buffIDs != null)
            {
                for (int i = 0; i < buffIDs.Count; ++i)
                    OnRemoveBuff(buffIDs[i]);
            }
        }

        /// <summary>
        /// 继承覆盖函数
        /// </summary>
        /// <param name="other">Other.</param>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_BuffRemove otherZ = other as LSBuff_BuffRemove;
            if (otherZ != null)
            {
                // A null list on the source becomes null here too; otherwise its contents are
                // copied into this list.
                if (otherZ.buffIDs == null)
                    this.buffIDs = null;
                else
                {
                    if (this.buffIDs == null)
                        this.buffIDs = new List<int>();
                    this.buffIDs.Overwrite(otherZ.buffIDs);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
