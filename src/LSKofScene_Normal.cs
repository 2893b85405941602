/*
 * The fighting phase of a Kof scene. Its lifecycle hooks only defer to LSState, so it adds no
 * behaviour beyond the base.
 */
namespace BattleLogic
{
    public class LSKofScene_Normal : LSState
    {
        public LSKofScene_Normal(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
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

        /// <summary>
        /// There is nothing of its own to copy. The early return skips a state that was already
        /// overwritten; otherwise the base and custom overwrites run.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSKofScene_Normal)
            {
                LSKofScene_Normal o = other as LSKofScene_Normal;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
