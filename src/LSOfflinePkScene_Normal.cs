/*
 * Fighting state of an offline PK scene, entered from the ready state. On begin it turns player AI
 * on through the offline PK delegate; the copy's score sub-state turns it off again.
 */
namespace BattleLogic
{
    public class LSOfflinePkScene_Normal : LSState
    {
        public LSOfflinePkScene_Normal(LSGame game, int stateid, LSState parent)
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


            // Expects game.GameDelegate to be an LSDelegate_OfflinePk; the as-cast gives null for
            // any other type.
            if ((game.GameDelegate as LSDelegate_OfflinePk).OnEnablePlayerAI != null)
            {
                (game.GameDelegate as LSDelegate_OfflinePk).OnEnablePlayerAI(true);
            }

        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            // Nothing of its own to copy.
            if ((object)obj is LSOfflinePkScene_Normal)
            {
                LSOfflinePkScene_Normal ref_comp = obj as LSOfflinePkScene_Normal;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
