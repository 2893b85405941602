/*
 * Free-play state of the newbie stage. On begin it asks for the fight control UI and turns on
 * input commands; on end it hides all panels.
 */
namespace BattleLogic
{
    public class LSNewbieScene_Normal : LSState
    {
        public LSNewbieScene_Normal(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(System.Object[] parameter)
        {
            base.OnStateBegin(parameter);

            if (game.GameDelegate.OnReqShowFightContrlUI != null)
            {
                game.GameDelegate.OnReqShowFightContrlUI();
            }

            // Input commands stay on after this state ends; OnStateEnd only hides panels.
            game.EnableInputCommand = true;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            if (game.GameDelegate.OnHideAllPanel != null)
            {
                game.GameDelegate.OnHideAllPanel();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// Carries no fields, so copying from another instance only runs the base and custom
        /// overwrite, and nothing at all once LSBase.HasOverwrite(this) is true.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            if ((object)obj is LSNewbieScene_Normal)
            {
                LSNewbieScene_Normal ref_comp = obj as LSNewbieScene_Normal;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
