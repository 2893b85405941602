/*
 * Prediction enums: which update pass runs, including rollback kinds, and whether a predicted
 * entity is created.
 */
using GFramework;
namespace BattleLogic
{
    public enum PredictUpdateType
    {
        PUT_Pre,
        PUT_Normal,
        PUT_Catch,
        PUT_Rollback,
        PUT_Rollback_Predict,
    }
    public enum PredictCreateOption
    {
        Default, //使用场景默认设定
        NoCreate, //外部指定不做预测Entity
        ForceCreate, //外部指定强制预测Entity
    }
}
