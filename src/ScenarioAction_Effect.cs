/*
 * Spawns a visual effect on the next logic frame and marks the action finished at once; the effect
 * handle is kept so DoEnd can remove it. The effect name is nShowID. Its position is vecBeginPos
 * taken relative to the actor found by type and ID, or used as an absolute position when no such
 * actor exists.
 */
using UnityEngine;
using GFramework;
using GameData;
using AbstractVisual;
namespace BattleLogic
{
    class ScenarioAction_Effect : ScenarioAction
    {
        private AbstractVisual.EffectPlayer effectPlayer = null;
        public ScenarioAction_Effect(LSGame game)
            : base(game)
        {
            
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            LogicCommand cm = new LogicCommand();
            cm.args = new object[] { actorUnit };
            cm.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1; // 下一帧执行
            cm.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, RoutineTypeID.GM_LOGIC_COMMAND, cm);
            isFinished = true;
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            // Skipped when no args are passed; otherwise args[0] must be the ActorUnit packed in
            // OnStart.
            if (args == null)
                return;
            ActorUnit actorUnit = (ActorUnit)args[0];

            string esName = actorUnit.nShowID;
         
            LSEntity entity = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType,actorUnit.nActorID);
            LVector3 vector;
            // Example: an actor at (10, 0, 5) with vecBeginPos (0, 2, 0) places the effect at (10,
            // 2, 5) before conversion to a Unity vector.
            if (entity != null)
            {
                vector = LSDataHelper.LSVector2U3DVector(entity.Transform.Pos + actorUnit.vecBeginPos);
            }
            else
            {
                vector = LSDataHelper.LSVector2U3DVector(actorUnit.vecBeginPos);
            }
            effectPlayer = AbstractVisual.EffectManager.Instance().ActiveEffect(esName, null, ref vector, false);
        }

        /// <summary>
        /// Removes only an effect that OnLogicCommand_Start has created. Before that callback runs,
        /// effectPlayer is null and nothing happens.
        /// </summary>
        public override void DoEnd()
        {
            if (effectPlayer != null)
            {
                AbstractVisual.EffectManager.Instance().RemoveEffect(effectPlayer);
            }
        }

    }
}
