/*
 * Plain class for colour and alpha twinkling on entities, where Initialize, Update and every start
 * and stop method have empty bodies, so a derived class supplies the behaviour. Colour twinkling
 * can start with int or float delay and duration, for any object. Stopping either kind and
 * starting alpha twinkling take an LSEntity.
 */
using UnityEngine;
using BattleLogic;
using GameData;

namespace AbstractVisual
{
    public class TwinkleManager
    {
        public TwinkleManager() : base()
        {
        }

        
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// 开始颜色闪烁
        /// </summary>
        public virtual void StartColorTwinkle( int id, object entity, int delaytime, int durationtime)
        {
         
        }

        public virtual void StartColorTwinkle(int id, object entity, float delaytime, float durationtime)
        {
          
        }

        /// <summary>
        /// 停止颜色闪烁
        /// </summary>
        /// <param name="entity"></param>
        public virtual void StopColorTwinkle(LSEntity entity)
        {

        }

        /// <summary>
        /// 开始透明度闪烁
        /// </summary>
        public virtual void StartAlphaTwinkle( int id, LSEntity entity, int delaytime, int durationtime)
        {
          
        }

        /// <summary>
        /// 停止透明度闪烁
        /// </summary>
        /// <param name="entity"></param>
        public virtual void StopAlphaTwinkle(LSEntity entity)
        {

        }

        public virtual void Update()
        {
        }
    }
}
