/*
 * Ends the buff once its overlay count reaches a configured threshold, checked each time a count
 * is added; OnEnter and OnExit do nothing.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_TimesCountEnd : LSBuffComponent
    {
        private int m_endCount;
        private int m_endBuffId;
        
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            // On a missing or non-numeric first param the error is logged and init stops; TryParse
            // writes 0 to m_endCount in that case.
            if (param == null || param.Length == 0 || !int.TryParse(param[0], out m_endCount))
            {
                LSLog.LogError(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
                return;
            }

            if(param.Length>1)
                int.TryParse(param[1], out m_endBuffId);
        }

        public override void OnEnter()
        {

        }

        public override void OnExit()
        {
            
        }

        public override void OnAddCount()
        {
            base.OnAddCount();
            // e.g. with m_endCount 3, the add that brings overlayCount to 3 destroys the buff.
            if (Parent.overlayCount >= m_endCount)
            {
                Parent.Destroy();
            }
        }

		public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_TimesCountEnd)
			{
				var src = other as LSBuff_TimesCountEnd; 

				this.m_endCount  = src.m_endCount;
				this.m_endBuffId  = src.m_endBuffId;
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
