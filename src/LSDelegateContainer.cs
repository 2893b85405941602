/*
 * Abstract base that ties a game to its delegate and game type. Subclasses must supply event
 * registration and unregistration plus per-update and end hooks, and can use the gameDelegate and
 * gameType passed to the constructor.
 */
namespace BattleLogic
{
    abstract public class LSDelegateContainer : LSBase
    {
        protected LSGameDelegate gameDelegate = null;
        protected CopyAndSceneType gameType;

        abstract public void RegisterEvents();
        abstract public void UnRegisterEvents();

        abstract public void OnUpdate();
        abstract public void OnEnd();

        protected LSDelegateContainer(LSGame game, LSGameDelegate gameDelegate, CopyAndSceneType gameType)
            : base(game)
        {
            this.gameDelegate = gameDelegate;
            this.gameType = gameType;
        }

        protected void CheckVerify(int check_result)
        {
            switch (check_result)
            {
                case 1:
                    break;
                case 0:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empty by default, so a subclass that needs work on predicted frames must override it.
        /// </summary>
        public virtual void OnUpdate_Predict()
        { }
    }
}
