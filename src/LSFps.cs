/*
 * Measures frame rate from the game model's delta time while subscribed to
 * LSFramework.OnVisualUpdate between Active and Deactive. Each visual update adds one
 * timescale-weighted instantaneous rate. Once about half a second of unscaled time has built up,
 * the window's mean becomes the latest rate, which updates the min, the max, both running averages
 * and the watch data manager, and then the window restarts.
 */
using System.Linq;

namespace BattleLogic
{ 
    public class LSFps : LSBase
    {
        /// <summary>
        /// Window length in seconds of unscaled game delta time.
        /// </summary>
        float frequency = 0.5f;
        float accum = 0;
        int frames = 0;
        float accTime = 0;

        float avgFps_Latest = 0;
        uint avgFpsCount_Latest = 0;

        float avgFps_Total = 0;
        uint avgFpsCount_Total = 0;

        float latestFps = 0;
        float maxFps = 0;
        float minFps = 0;

        public float AVGFps_Latest
        {
            get { return avgFps_Latest; }
        }

        public float AVGFps_Total
        {
            get
            {
                return avgFps_Total;
            }
        }

        public float LatestFps
        { 
            get
            {
                return latestFps;
            }
        }

        public float MaxFps
        {
            get
            {
                return maxFps;
            }
        }

        public float MinFps
        {
            get
            {
                return minFps;
            }
        }

        public LSFps(LSGame game) : base(game)
        {

        }

        public void Active()
        { 
            game.lsFramework.OnVisualUpdate += OnVisualUpdate;
        }

        public void Deactive()
        {
            game.lsFramework.OnVisualUpdate -= OnVisualUpdate;
        }

        private void OnVisualUpdate(double elapseTimeLeft)
        {
            // For example, a window holding frames at 50, 50 and 25 fps (timeScale 1) sums to 125,
            // so latestFps becomes 125/3 ≈ 41.7 when the window closes.
            accum += game.GameModel.timeScale / game.GameModel.deltaTime;
            frames++;
            accTime += (float)(game.GameModel.deltaTime);

            if (accTime >= frequency)
            {
                latestFps = accum / frames;
                // A minFps of 0 means no sample has been taken yet; the lag record is written only
                // when a new minimum falls under 30.
                if (minFps == 0 || minFps > latestFps)
                {
                    minFps = latestFps;
                    if (minFps < 30)
                    {
                        if (game!=null)
                            game.LagRecord("[lag fps < 30] fps=" + minFps.ToString("f1"));
                    }
                }

                // The count stops at 9, so after nine windows each new sample has weight 1/10 and
                // older ones decay: from an average of 60, a sample of 40 gives (60*9+40)/10 = 58.
                // avgFps_Total keeps an unbounded count and is the plain mean of all windows.
                avgFps_Latest = (avgFps_Latest * avgFpsCount_Latest + latestFps) / (avgFpsCount_Latest + 1);
                if (avgFpsCount_Latest < 9)
                    avgFpsCount_Latest++;
                avgFps_Total = (avgFps_Total * avgFpsCount_Total + latestFps) / (avgFpsCount_Total + 1);                
                avgFpsCount_Total++;
                if (maxFps < latestFps)
                {
                    maxFps = latestFps;
                }
                accTime = 0;
                accum = 0;
                frames = 0;

                game.WatchDataManager.SetCollectDataFPS(latestFps);
            }
        }

        public string FpsStr
        {
            get
            {
                return string.Concat(
                    "[fps] latestFps=",
                    latestFps.ToString("f1"),
                    ", avgFps_Latest=",
                    avgFps_Latest.ToString("f1"),
                    ", avgFps_Total=",
                    avgFps_Total.ToString("f1"),
                    ", minFps=",
                    minFps.ToString("f1"));
            }
        }
    }

}
