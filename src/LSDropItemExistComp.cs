/*
 * Destroys a dropped item's entity after its lifetime runs out. InitData reads existTime from the
 * BattleCopyItem passed at Init or on pool reuse, converts it with LSDefine.TimeToFrame and arms
 * the countdown only when the result is non-zero. Update then counts one per frame and calls
 * Parent.Destroy once, disarming the countdown first.
 */
using protocol;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSDropItemExistComp : LSLogicComponent
    {
        #region Var

        //计时
        private bool countDownFlag = false;
        private long frameTime;
        private long updateTime = 0;
        #endregion

        #region Comp Method
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            InitData(obj);
        }


        private void InitData(object obj)
        {
            // A null or non-BattleCopyItem argument, the latter logged as an error, leaves the
            // previous timer values in place, including on pool reuse.
            if (obj == null) return;

            BattleCopyItem item = obj as BattleCopyItem;
            if (item == null)
            {
                LSLog.LogError("Error ：LSDropItemExistComp CopyItem Data is Null !");
                return;
            }

            updateTime = 0;
            frameTime = LSDefine.TimeToFrame(item.existTime);
            countDownFlag = frameTime != 0;
        }

        public override void InitOnGetFromPool(object param)
        {
            InitData(param);
        }

        public override void ResetOnRecycleByPool()
        {
        }

        public override void Update()
        {
            base.Update();            
            //计时
            if (countDownFlag)
            {
                updateTime++;
                // With frameTime 3, the third Update reaches 3 and destroys the entity. A lifetime
                // of 0 frames never arms the countdown.
                if (updateTime>= frameTime)
                {
                    countDownFlag = false;
                    Parent.Destroy();
                }
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSDropItemExistComp)
            {
                LSDropItemExistComp realOther = other as LSDropItemExistComp;
                frameTime = realOther.frameTime;
                countDownFlag = realOther.countDownFlag;
                updateTime = realOther.updateTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
