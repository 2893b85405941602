/*
 * Builds the condition object for a numeric type code by casting it to CopyExtraConditonType and
 * picking the matching subclass. The result still needs ParseCondition before isFinished or
 * getDesc give meaningful answers.
 */
namespace BattleLogic
{
    public class CopyExtraCondFactory
    {
        public static CopyExtraCond CreateCopyExtraCond(LSGame game, int condType)
        {
            CopyExtraCond extraCone = null;
            // A code with no case here, including any enum value not listed, leaves extraCone
            // null, and that null is returned to the caller.
            switch ((CopyExtraConditonType)condType)
            {
                case CopyExtraConditonType.killAllTargetMonsters:
                    extraCone = new CopyExtraCond_TargetDead(game);
                    break;
                case CopyExtraConditonType.Timeout:
                    extraCone = new CopyExtraCond_TimeOut(game);
                    break;
                case CopyExtraConditonType.AllPlayerDead:
                    extraCone = new CopyExtraCond_PlayerAllDead(game);
                    break;
                case CopyExtraConditonType.KillMonsterNum:
                    extraCone = new CopyExtraCond_KillMonsterNum(game);
                    break;
                case CopyExtraConditonType.KillTargetMonsterNum:
                    extraCone = new CopyExtraCond_KillTargetMonsterNum(game);
                    break;
                case CopyExtraConditonType.GetItemNum:
                    extraCone = new CopyExtraCond_GetItemNum(game);
                    break;
                case CopyExtraConditonType.BuffLayerNum:
                    extraCone = new CopyExtraCond_BuffLayerNum(game);
                    break;
                case CopyExtraConditonType.BeHitNum:
                    extraCone = new CopyExtraCond_BeHitNum(game);
                    break;
                case CopyExtraConditonType.TargetEntityDead:
                    extraCone = new CopyExtraCond_TargetEntityDead(game);
                    break;
            }
            if (extraCone != null)
                extraCone.copyType = condType;
            return extraCone;
        }
    }
}
