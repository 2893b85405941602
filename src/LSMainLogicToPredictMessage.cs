/*
 * Binds four private message ids to handler methods on a PredictLSGame. The RegisterMsg overloads
 * it uses have type arguments that follow each handler's parameters: none, one LSEntity, one
 * LSEntity, and two longs.
 */
namespace BattleLogic
{
    //主逻辑向预测逻辑的数据传递，可以监听事件，单向过去的，使用广播，预测逻辑中可以监听。
    public class LSMainLogicToPredictMessage : LSBase
    {
        private const int PRE_CREATE_PLAYER     = 260;
        private const int PRE_CREATE_MONSTER    = 261;
        private const int PRE_ENTITYLIST_REMOVE = 262;
        private const int PRE_ENTITYLIST_INSERT = 263;

        private PredictLSGame game;
		/// <summary>
		/// This form keeps game null and registers no handlers.
		/// </summary>
		public LSMainLogicToPredictMessage() : base()
        {
            
        }
        public LSMainLogicToPredictMessage(PredictLSGame game) : base(game)
        {
            this.game = game;
            // If a handler's parameters change, the generic arguments of its RegisterMsg call have
            // to change with them.
            RegisterMsg(PRE_CREATE_PLAYER, OnPlayerEntityCreate);
            RegisterMsg<LSEntity>(PRE_CREATE_MONSTER, OnMonsterEntityCreate);
            RegisterMsg<LSEntity>(PRE_ENTITYLIST_REMOVE, EntityListRemove);
            RegisterMsg<long, long>(PRE_ENTITYLIST_INSERT, EntityListInsert);
        }
        public void OnPlayerEntityCreate()
        {
        }
        public void OnMonsterEntityCreate(LSEntity monsterEntity)
        {
        }
        public void EntityListRemove(LSEntity logicEntity)
        {
        }
        public void EntityListInsert(long _addEntity, long _indexEntity)
        {
        }
    }
}
