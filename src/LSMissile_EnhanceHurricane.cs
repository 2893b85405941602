/*
 * Component that waits for a target near its parent entity and then keeps firing poison missiles.
 * Its settings come from an '&'-separated string, parsed on Init and again when the component is
 * taken from a pool. While inactive, Update searches every TICK_TIME ticks for the nearest
 * matching aura entity within radius. Once one is found, it fires through the parent's
 * MissileLauncher every launch_tick_time ticks. Overwrite copies all runtime state from another
 * instance.
 */
using GameData;
namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public partial class LSMissile_EnhanceHurricane : LSLogicComponent
    {
        private int radius = 0;
        /// <summary>
        /// Half of LS_FRAME_RATE ticks between target searches; it is readonly, so Overwrite leaves
        /// it alone.
        /// </summary>
        private readonly int TICK_TIME = LSDefine.LS_FRAME_RATE / 2;
        private int launch_tick_time = LSDefine.LS_FRAME_RATE;
        private Counter tickCounter;
        private Counter launchCounter;
        private int poison_templateId;
        private int[] findEntitiys;
        private bool isActive;
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            InitData(obj);
        }
        private void InitData(object obj)
        {
            // A null setup returns before anything is reset, so every field keeps whatever state
            // it already holds.
            if (obj == null)
                return;
            isActive= false;
            tickCounter = new Counter(TICK_TIME);
            // Example "1001#1002&3&5000&2001" gives findEntitiys [1001,1002], radius 30000,
            // launch_tick_time 5 * LS_FRAME_RATE and poison_templateId 2001.
            var data = (string)obj;
            var strs = data.Split('&');
            //0:"目标阵营类型:entity模板ID1#目标阵营类型2:entity模板ID2" 
            //1:"范围" 
            //2:"毒云5秒触发一次" 
            //3:"毒云的模板ID"
            if (strs.Length == 4)
            {
                var baseStrs = strs[0].Split('#');
                if (baseStrs.Length > 0)
                {
                    var l = baseStrs.Length;
                    findEntitiys = new int[l];
                    for (int i = 0; i < l; i++)
                    {
                        findEntitiys[i] = int.Parse(baseStrs[i]);
                    }
                }
                radius = int.Parse(strs[1]) * 10000;
                // Converts milliseconds to ticks, multiplying before the integer division so
                // values under a second keep their precision.
                launch_tick_time = int.Parse(strs[2]) * LSDefine.LS_FRAME_RATE / 1000;
                poison_templateId = int.Parse(strs[3]);
            }
            else
            {
                // Any count of '&' fields other than four is rejected, with the parent's template
                // ID in the message.
                throw new System.Exception(string.Format("templateid:{0} LSMissile_EnhanceHurricane配置错误", Parent.TemplateID));
            }
        }

        public override void InitOnGetFromPool(object obj)
        {
            InitData(obj);
        }
        /// <summary>
        /// Clears the parsed targets and counters before pooling; InitOnGetFromPool rebuilds the
        /// targets and tickCounter, while launchCounter stays null until the next activation.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            findEntitiys = null;
            tickCounter = null;
            launchCounter = null;
        }
        public override void Destroy()
        {
            tickCounter = null;
            launchCounter = null;
        }
        public override void Update()
        {
            base.Update();
            if (!isActive)
            {
                // When Counter.Update reports completion, a search runs and the counter is rearmed
                // so the next search comes TICK_TIME later.
                if (tickCounter.Update())
                {
                    tickCounter.Reset(TICK_TIME);
                    var entity = Parent.EntityWorld.EntitySeekHelper.FindNearestAuraEntity(Parent.Transform.Pos, findEntitiys);
                    if (entity != null && LSVector.Distance(entity.Transform.Pos, Parent.Transform.Pos) <= radius)
                    {
                        isActive = true;
                        launchCounter = new Counter(launch_tick_time);
                    }
                }
            }
            // Not an else, so on the activation tick the launch counter is also updated; nothing
            // here clears isActive again.
            if(isActive)
            {
                if (launchCounter != null)
                {
                    if (launchCounter.Update())
                    {
                        launchCounter.Reset(launch_tick_time);
                        if (Parent.MissileLauncher != null)
                        {
                            Parent.MissileLauncher.LaunchMissile(poison_templateId, null, null, 0);
                        }
                    }
                }
            }
            
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissile_EnhanceHurricane)
            {
                LSMissile_EnhanceHurricane src = other as LSMissile_EnhanceHurricane;

                this.radius = src.radius;
                if (src.tickCounter == null) this.tickCounter = null;
                else
                {
                    if (this.tickCounter == null) this.tickCounter = new Counter();
                    this.tickCounter.Overwrite((Counter)src.tickCounter);
                }
                this.launch_tick_time = src.launch_tick_time;
                if (src.launchCounter == null) this.launchCounter = null;
                else
                {
                    if (this.launchCounter == null) this.launchCounter = new Counter();
                    this.launchCounter.Overwrite((Counter)src.launchCounter);
                }
                this.poison_templateId = src.poison_templateId;
                if (src.findEntitiys == null) this.findEntitiys = null;
                else
                {
                    // Reuses the destination array when the lengths match and reallocates it
                    // otherwise, so the element copy fits exactly.
                    if (this.findEntitiys == null || this.findEntitiys.Length != src.findEntitiys.Length)
                        this.findEntitiys = new int[src.findEntitiys.Length];
                    this.findEntitiys.Overwrite(src.findEntitiys);
                }
                this.isActive = src.isActive;
            }
            // Runs even when other is a different type, in which case only the base state is
            // copied.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
