/*
 * Scene, part and batch numbers for a batch waiting to be added.
 */
namespace BattleLogic
{
    public struct sToBeAddBatchData
    {
        public int nSceneID;
        public int nPartID;
        public int nBatch;
    }
}
