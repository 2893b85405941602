/*
 * Holds the judge for the current fight mode and records every judged result. CreateJudger must
 * run before JudgeResult, which forwards the fight data to the chosen LSJudge and then wraps the
 * result in a Memento handed to the entity world's MatchFightRecord. Scene types with no case of
 * their own fall back to the Pvp judge. Destroy drops the judge, so CreateJudger is needed again
 * before any further judging.
 */
using GameData;

namespace BattleLogic
{
    public class LSMatchFightJudger:LSBase
    {
        /// <summary>
        /// Set by CreateJudger; JudgeResult dereferences it without a null check.
        /// </summary>
        public LSJudge judge;
        CopyAndSceneType m_fightType;
        public LSMatchFightJudger(LSGame game)
            : base(game)
        {

        }

        public void Initialized()
        {

        }


        public override void Destroy()
        {
            // Clearing the judge before base cleanup ends this object's use of it.
            judge = null;
            base.Destroy();
        }

        /// <summary>
        /// Maps each scene type to a judge: pvp, tsports and free_fight share the Pvp rules;
        /// offlinepk and heroes_war share the OfflinePk rules; kof and prelim share the Kof rules.
        /// </summary>
        public void CreateJudger(CopyAndSceneType type)
        {
            m_fightType = type;
            switch (type)
            {
                case CopyAndSceneType.pvr:
                    judge = new LSJudge_Pvr();
                    break;
                case CopyAndSceneType.pvp:
                case CopyAndSceneType.tsports:
                case CopyAndSceneType.free_fight:
                    judge = new LSJudge_Pvp();
                    break;
                case CopyAndSceneType.free_fight_2v2:
                    judge = new LSJudge_Pvp_2v2();
                    break;
                case CopyAndSceneType.offlinepk:
                case CopyAndSceneType.heroes_war:
                    judge = new LSJudge_OfflinePk();
                    break;
                case CopyAndSceneType.kof:
                case CopyAndSceneType.prelim:
                    judge = new LSJudge_Kof();
                    break;
                case CopyAndSceneType.promotion:
                    judge = new LSJudge_Promotion();
                    break;
                default:
                    judge = new LSJudge_Pvp();
                    break;
            }
        }


        /// <summary>
        /// Every result is recorded, including a Clear one from a reason the judge does not handle.
        /// </summary>
        public void JudgeResult(ref sFightData fightData, out sFightResult fightResult)
        {
            fightResult = sFightResult.Clear;
            judge.JudgeResult(ref fightData, out fightResult);
            AddToMementoTaker(fightResult);
        }      


        /// <summary>
        /// Wraps a copy of the result struct in a Memento for the fight record.
        /// </summary>
        private Memento SaveResultToMemento(sFightResult fightResult)
        {
            return new Memento(fightResult);
        }

        public void AddToMementoTaker(sFightResult fightResult)
        {
            game.Main_EntityWorld.MatchFightRecord.AddToMementoTaker(SaveResultToMemento(fightResult));
        }
    }
}
