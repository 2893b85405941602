/*
 * Copy-name step of the newbie stage. On begin it raises the show-copy-name callback and refreshes
 * the entering players. While its listener is registered, it relays the DM_FIGHT_COPYNAME_END
 * message to the copy-name-end callback.
 */
using GameData;

namespace BattleLogic
{
    public class LSNewbieScene_CopyName : LSState
    {
        public LSNewbieScene_CopyName(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            // Paired with the RemoveListener in OnStateDestroy: a new Callback over the same
            // method compares equal, so that call removes this registration.
            AddListener(DgMsgID.DM_FIGHT_COPYNAME_END, new Callback(OnCopyNameEnd));
        }
        protected override void OnStateBegin(System.Object[] parameter)
        {
            base.OnStateBegin(parameter);

            if ((game.GameDelegate as LSDelegate_NewBie).OnNewbie_ShowCopyName != null)
            {
                (game.GameDelegate as LSDelegate_NewBie).OnNewbie_ShowCopyName();
            }

            // OnRefreshPlayerEnter is a base delegate slot rather than a newbie one, so no cast is
            // needed.
            if (game.GameDelegate.OnRefreshPlayerEnter != null)
            {
                game.GameDelegate.OnRefreshPlayerEnter();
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
        protected override void OnStateDestroy()
        {
            base.OnStateDestroy();
            RemoveListener(DgMsgID.DM_FIGHT_COPYNAME_END, new Callback(OnCopyNameEnd));
        }

        private void OnCopyNameEnd()
        {
            if ((game.GameDelegate as LSDelegate_NewBie).OnNewbie_CopyNameEnd != null)
            {
                (game.GameDelegate as LSDelegate_NewBie).OnNewbie_CopyNameEnd();
            }
        }

        /// <summary>
        /// There are no fields of its own to copy, so only the base and custom overwrite run.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            if ((object)obj is LSNewbieScene_CopyName)
            {
                LSNewbieScene_CopyName ref_comp = obj as LSNewbieScene_CopyName;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
