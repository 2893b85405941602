/*
 * Counts a warning effect's lifetime in Update calls. When curTime reaches
 * warningEffectParam.time, Update runs the finish callback, then Finalized sets the flag that
 * bDestory exposes.
 */
using GameData;

namespace BattleLogic
{
    public class LSWarningEffect
    {
        protected LSEntity lsEntity;
        public GameData.WarningEffectParam warningEffectParam;
        protected int curTime;
        public Callback OnWarningFinishCall;
        protected bool m_bDoDestory = false;
        public bool bDestory { get { return m_bDoDestory; } }

        public virtual bool CreateEffect(GameData.WarningEffectParam warningEffectParam, LSEntity entity, Callback finishCallback)
        {
            this.warningEffectParam = warningEffectParam;
            lsEntity = entity;
            OnWarningFinishCall = finishCallback;
            return true;
        }

        public virtual void Update()
        {
            // For example, a time of 3 finishes on the third Update, and a time of 0 or less
            // finishes on the first.
            curTime++;
            if( warningEffectParam.time <= curTime)
            {
                //! effect时间到
                if (OnWarningFinishCall != null)
                {
                    OnWarningFinishCall();
                }
                // Calling Update again after this point would fire the callback again; the manager
                // prevents that by only updating effects that are not destroyed.
                Finalized();
            }
        }

        public virtual void DestroyImm()
        {

        }

        public virtual void Finalized()
        {
            m_bDoDestory = true;
        }
    }
}
