/*
 * Checks, on lockstep ticks, whether another player's entity stands in front of the local player's
 * entity, and sets how long to wait before the next check. Active caches the shown world's self
 * entity and reads two tick intervals from config. UpdateLockstep calls CheckShowCursor whenever
 * the Counter's Update returns true. Each check scans the main world's entities and resets the
 * counter to showTime when one occludes, otherwise to refreshTime.
 */
using AbstractVisual;
using GameData;
using System;


namespace BattleLogic {
    class LSPlayerCursor : LSBase {
        LSHudComp hudComp;
        LSEntity selfEntity;
        bool isOcclusion;
        bool isEnable;
        Counter timer =new Counter(0);        
        int refreshTime;
        int showTime;

        public LSPlayerCursor(LSGame game) : base(game) { }

        public void UpdateLockstep() {
            // isEnable is tested first, so the null timer left by Deactive is never touched.
            if (isEnable && timer.Update()) {
                CheckShowCursor();
            }
        }

        public void Active() {
            selfEntity = game.Visual_EntityWorld.EntitySelf;
            hudComp = selfEntity.GetComponent<LSHudComp>();
            showTime = DataLayer.Instance.gameConfigData.GetAttrById(eGameConfig.PLAYER_CURSOR_SHOW_TIME);
            refreshTime = DataLayer.Instance.gameConfigData.GetAttrById(eGameConfig.PLAYER_CURSOR_REFRESH_TIME);
            // A config value of 0 falls back to a default: showTime becomes LS_FRAME_RATE * 2
            // ticks and refreshTime becomes LS_FRAME_RATE / 2 ticks, e.g. 60 and 15 if
            // LS_FRAME_RATE were 30.
            showTime = showTime == 0? LSDefine.LS_FRAME_RATE * 2 : showTime;
            refreshTime = refreshTime == 0 ? LSDefine.LS_FRAME_RATE / 2 : refreshTime;
            timer = new Counter(0);
            isEnable = true;
        }

        public void Deactive() {
            isEnable = false;
            timer = null;
        }

        private void CheckShowCursor() {
            isOcclusion = false;
            foreach (var entity in game.Main_EntityWorld.EntityCollection.EntityList) {
                // Skips every entity with the local player's PlayerGUID, the self entity included;
                // the first occluding entity ends the scan.
                if(entity.PlayerGUID == selfEntity.PlayerGUID) {
                    continue;
                }

                if (CheckOcclusion(entity)) {
                    isOcclusion = true;
                    break;
                }
            }

            if (isOcclusion) {
                timer.Reset(showTime);
            } else {
                timer.Reset(refreshTime);
            }

        }

        private bool CheckOcclusion(LSEntity entity) {
            // Only entities with a larger z than the self entity count, and both the z gap and the
            // x gap must be within that entity's box. For example, realScale x 200 and z 400 give
            // a height of 300 and a width of 100, so an entity 200 ahead in z and 80 off in x
            // occludes, while one 120 off in x does not.
            if (entity.Transform.Pos.z > selfEntity.Transform.Pos.z) {
                if (Math.Abs(selfEntity.Transform.Pos.z - entity.Transform.Pos.z) > GetOcclusionHeight(entity)) {
                    return false;
                }

                if (Math.Abs(selfEntity.Transform.Pos.x - entity.Transform.Pos.x) > GetOcclusionWidth(entity)) {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取遮挡范围的高度 
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private int GetOcclusionHeight(LSEntity entity) {
            LSVector bodySize = entity.Model.BodyBox.realScale;  //体块的大小
            // Truncated to int after scaling, so a body z of 401 gives 300.
            return (int)(bodySize.z * 0.75f);
        }

        /// <summary>
        /// 获取遮挡的宽度
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private int GetOcclusionWidth(LSEntity entity) {
            LSVector bodySize = entity.Model.BodyBox.realScale;  //体块的大小
            return (int)(bodySize.x * 0.5f);
        }
    }
}
