/*
 * Collects network and frame-rate samples during a battle between StartCollect and SendWatchData,
 * then summarizes and reports them. While isCollectStart is set, the SetCollectData and SetFrameNo
 * methods add lag totals, ping and FPS samples and frame-number gaps to the fields; outside that
 * window they do nothing. SendWatchData runs only when both the dynamic and battle connections are
 * up. It logs the raw lists, builds dicWatchData through GetWatchData, copies each present entry
 * into a C2SFrameLogRequest and a PerfSight broadcast, sends the request, and resets all state
 * with ClearData. StartCollect must run first, since it clears the buffers and sizes the frame-gap
 * histogram.
 */
using GameData;
using net;
using protocol;
using System;
using System.Collections.Generic;
using System.Text;
using libLockstep;
using System.Net;

namespace BattleLogic
{
    /// <summary>
    /// 战斗过程数据记录
    /// </summary>
    public class LSWatchDataManager : LSBase
    {
        /// <summary>
        /// Gate checked by every recorder method. StartCollect sets it and a send clears it, so
        /// samples arriving after a send are dropped until the next StartCollect.
        /// </summary>
        private bool isCollectStart = false;

        /// <summary>
        /// GetWatchData zeroes each summed lag time when its matching count is 0, so a time is
        /// never reported without a counted lag.
        /// </summary>
        private double netLagTotalTime = 0;     //本地卡时间
        private int netLagCount = 0;            //本地卡次数
        private double logicLagTotalTime = 0;   //逻辑卡时间
        private int logicLagCount = 0;          //逻辑卡次数
        /// <summary>
        /// Holds only the last rate passed to SetCollectDataFramLostRate; it is overwritten, not
        /// averaged.
        /// </summary>
        private double frameLostRate = 0;       //丢帧率

        /// <summary>
        /// GetListJitter compares this against the rise between consecutive samples; drops of any
        /// size never count.
        /// </summary>
        private const double PING_JITTER_THRESHOLD = 100;  //判断超时的阈值
        /// <summary>
        /// frameNoDiffHist has MAX_HIST_DIFF + 1 buckets, 0 through 10, and the last bucket catches
        /// every larger or wrapped gap.
        /// </summary>
        private const int MAX_HIST_DIFF = 10;   //超过这个值的都放到一起（0和MAX_HIST_DIFF之间的都统计）

        /// <summary>
        /// The ping lists stay in arrival order until GetWatchData sorts them in place; the setters
        /// never add zero readings.
        /// </summary>
        List<double> framePingList = new List<double>();     //帧协议的ping值
        List<double> battlePingList = new List<double>();         //战斗中的ping值
        List<double> socialPingList = new List<double>();       //聊天的ping值
        List<double> logicPingList = new List<double>();         //逻辑ping

        List<double> fpsList = new List<double>();

        /// <summary>
        /// Shared by every comparison in SortList, which resets it on each call.
        /// </summary>
        Sorter sorter = new Sorter();
        /// <summary>
        /// GetWatchData fills this and SendWatchData and PrintLog read it. A key is present only
        /// when its source had data, which is why every field copy in SendWatchData is guarded by
        /// ContainsKey.
        /// </summary>
        private Dictionary<WatchData, double> dicWatchData = new Dictionary<WatchData, double>();

        /// <summary>
        /// Set in StartCollect, read by PrintCollectTimeSpan, and reset to MinValue by ClearData.
        /// </summary>
        private DateTime collectStartTime = DateTime.MinValue;

        //帧标识，主要分析帧非常卡的时候帧的分布数据
        /// key：服务器下标   value：帧标识
        private Dictionary<int, uint> sendFrameNo = new Dictionary<int, uint>();
        /// <summary>
        /// 帧差距的数量分布  下标0-9表示差距是0-9帧，下标10是差距超过10帧的集合
        /// </summary>
        private List<double> frameNoDiffHist = new List<double>();
        /// <summary>
        /// 直方图的分布逻辑：下标：value，数据表示这个下标的pingleve统计有值的数量
        /// </summary>
        private Dictionary<int, int> frameNoDiffHist_v2 = new Dictionary<int, int>();

        public LSWatchDataManager(LSGame game) : base(game)
        {

        }

        /// <summary>
        /// 开始检测
        /// </summary>
        public void StartCollect()
        {
            Log("******------      StartCollect      ------******");
            // Clearing first also rebuilds frameNoDiffHist with its 11 zero buckets, which
            // AddToFrameNoDiffHist indexes directly once collection is on.
            ClearData();
            isCollectStart = true;
            collectStartTime = DateTime.Now;
        }
        
        /// <summary>
        /// Packs tag, key and value into an object array and broadcasts it on the PerfSight channel
        /// under the integer-value event name. PostValueStr does the same for strings.
        /// </summary>
        void postValueI(string tag, string key, int value)
        {
            object param = new object[] { tag, key, value};
            game.GameMessenger.Broadcast(GMsgID.PerfSight, "PerfSight_PostValueI", param);
        }
        
        void PostValueStr(string tag, string key, string value)
        {
            object param = new object[] { tag, key, value };
            game.GameMessenger.Broadcast(GMsgID.PerfSight, "PerfSight_PostValueStr", param);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public void SendWatchData()
        {
            // Without both connections the method returns before touching isCollectStart, so
            // collection keeps running and a later call can still send.
            if (!RpcNet.Instance.IsConnect(ServerType.Dynamic) || !RpcNet.Instance.bConnectBattle)
            {
                return;
            }

            Log("******------      SendWatchData      ------******");

            if (isCollectStart)
            {
                // Cleared before the report is built, so recorder calls made from here on are
                // ignored.
                isCollectStart = false;

                PrintCollectTimeSpan();
                // Must run before GetWatchData. GetListJitter needs the lists in arrival order,
                // and GetWatchData sorts them in place.
                PrintPingLog();

                GetWatchData();

                C2SFrameLogRequest req = new C2SFrameLogRequest();
                req.frame_log = new FrameLogItem();

                if (dicWatchData.ContainsKey(WatchData.NetLagCount))
                {
                    req.frame_log.net_lag_count = (int)dicWatchData[WatchData.NetLagCount];
                    postValueI("frame_log", "net_lag_count", req.frame_log.net_lag_count);
                }
                if (dicWatchData.ContainsKey(WatchData.NetLagTotalTime))
                {
                    // These casts from double truncate toward zero, so a total of 12.9 lag seconds
                    // is reported as 12.
                    req.frame_log.net_lag_second = (int)dicWatchData[WatchData.NetLagTotalTime];
                    postValueI("frame_log", "net_lag_second", req.frame_log.net_lag_second);
                }
                if (dicWatchData.ContainsKey(WatchData.LogicLagCount))
                {
                    req.frame_log.per_lag_count = (int)dicWatchData[WatchData.LogicLagCount];
                    postValueI("frame_log", "per_lag_count", req.frame_log.per_lag_count);
                }
                if (dicWatchData.ContainsKey(WatchData.LogicLagTotalTime))
                {
                    req.frame_log.per_lag_second = (int)dicWatchData[WatchData.LogicLagTotalTime];
                    postValueI("frame_log", "per_lag_second", req.frame_log.per_lag_second);
                }
                if (dicWatchData.ContainsKey(WatchData.FrameLostRate))
                {
                    // The rate is scaled to a percent before truncation, so 0.1234 becomes 12.
                    req.frame_log.net_drop_rate = (int)(dicWatchData[WatchData.FrameLostRate] * 100);
                    postValueI("frame_log", "net_drop_rate", req.frame_log.net_drop_rate);
                }
                if(dicWatchData.ContainsKey(WatchData.FrameMinPing))
                {
                    req.frame_log.min_frame_ping = (int)dicWatchData[WatchData.FrameMinPing];
                    postValueI("frame_log", "min_frame_ping", req.frame_log.min_frame_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.FrameMaxPing))
                {
                    req.frame_log.max_frame_ping = (int)dicWatchData[WatchData.FrameMaxPing];
                    postValueI("frame_log", "max_frame_ping", req.frame_log.max_frame_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.FrameAvgPing))
                {
                    req.frame_log.avg_frame_ping = (int)dicWatchData[WatchData.FrameAvgPing];
                    postValueI("frame_log", "avg_frame_ping", req.frame_log.avg_frame_ping);
                    
                    // The frame-gap average is reported only inside this block, so it is sent only
                    // when framePingList had samples.
                    string avgLogicPing = GetFrameLogicPing();
                    PostValueStr("frame_log", "avg_frame_ping_logic", avgLogicPing);

                    uint ip = game.lsFramework.GetRelayIp();
                    // Only the address of this endpoint is used. The uint relay IP goes through
                    // IPEndPoint's long-address constructor and is formatted as text for the
                    // latency event.
                    IPEndPoint endPoint = new IPEndPoint(ip, 8888);
                    string relayIp = endPoint.Address.ToString();
                    object param = new object[] { req.frame_log.avg_frame_ping, relayIp };
                    // Two separate PerfSight events follow: one carries the average frame ping
                    // with the relay address, the other carries the ping alone.
                    game.GameMessenger.Broadcast(GMsgID.PerfSight, "PerfSight_PostNetLatency", param);

                    game.GameMessenger.Broadcast(GMsgID.PerfSight, "GPM_NetworkLatency", (object)req.frame_log.avg_frame_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.FrameMedianPing))
                {
                    req.frame_log.mid_frame_ping = (int)dicWatchData[WatchData.FrameMedianPing];
                    postValueI("frame_log", "mid_frame_ping", req.frame_log.mid_frame_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.BattleMinPing))
                {
                    req.frame_log.min_battle_ping = (int)dicWatchData[WatchData.BattleMinPing];
                    postValueI("frame_log", "min_battle_ping", req.frame_log.min_battle_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.BattleMaxPing))
                {
                    req.frame_log.max_battle_ping = (int)dicWatchData[WatchData.BattleMaxPing];
                    postValueI("frame_log", "max_battle_ping", req.frame_log.max_battle_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.BattleAvgPing))
                {
                    req.frame_log.avg_battle_ping = (int)dicWatchData[WatchData.BattleAvgPing];
                    postValueI("frame_log", "avg_battle_ping", req.frame_log.avg_battle_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.BattleMedianPing))
                {
                    req.frame_log.mid_battle_ping = (int)dicWatchData[WatchData.BattleMedianPing];
                    postValueI("frame_log", "mid_battle_ping", req.frame_log.mid_battle_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.SocialMinPing))
                {
                    req.frame_log.min_social_ping = (int)dicWatchData[WatchData.SocialMinPing];
                    postValueI("frame_log", "min_social_ping", req.frame_log.min_social_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.SocialMaxPing))
                {
                    req.frame_log.max_social_ping = (int)dicWatchData[WatchData.SocialMaxPing];
                    postValueI("frame_log", "max_social_ping", req.frame_log.max_social_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.SocialAvgPing))
                {
                    req.frame_log.avg_social_ping = (int)dicWatchData[WatchData.SocialAvgPing];
                    postValueI("frame_log", "avg_social_ping", req.frame_log.avg_social_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.SocialMedianPing))
                {
                    req.frame_log.mid_social_ping = (int)dicWatchData[WatchData.SocialMedianPing];
                    postValueI("frame_log", "mid_social_ping", req.frame_log.mid_social_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.LogicMinPing))
                {
                    req.frame_log.min_logic_ping = (int)dicWatchData[WatchData.LogicMinPing];
                    postValueI("frame_log", "min_logic_ping", req.frame_log.min_logic_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.LogicMaxPing))
                {
                    req.frame_log.max_logic_ping = (int)dicWatchData[WatchData.LogicMaxPing];
                    postValueI("frame_log", "max_logic_ping", req.frame_log.max_logic_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.LogicAvgPing))
                {
                    req.frame_log.avg_logic_ping = (int)dicWatchData[WatchData.LogicAvgPing];
                    postValueI("frame_log", "avg_logic_ping", req.frame_log.avg_logic_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.LogicMedianPing))
                {
                    req.frame_log.mid_logic_ping = (int)dicWatchData[WatchData.LogicMedianPing];
                    postValueI("frame_log", "mid_logic_ping", req.frame_log.mid_logic_ping);
                }
                if (dicWatchData.ContainsKey(WatchData.MinFPS))
                {
                    req.frame_log.min_fps = (int)dicWatchData[WatchData.MinFPS];
                    postValueI("frame_log", "min_fps", req.frame_log.min_fps);
                }
                if (dicWatchData.ContainsKey(WatchData.MaxFPS))
                {
                    req.frame_log.max_fps = (int)dicWatchData[WatchData.MaxFPS];
                    postValueI("frame_log", "max_fps", req.frame_log.max_fps);
                }
                if (dicWatchData.ContainsKey(WatchData.AvgFPS))
                {
                    req.frame_log.avg_fps = (int)dicWatchData[WatchData.AvgFPS];
                    postValueI("frame_log", "avg_fps", req.frame_log.avg_fps);
                }
                if (dicWatchData.ContainsKey(WatchData.MedianFPS))
                {
                    req.frame_log.mid_fps = (int)dicWatchData[WatchData.MedianFPS];
                    postValueI("frame_log", "mid_fps", req.frame_log.mid_fps);
                }
                if (dicWatchData.ContainsKey(WatchData.RelayIp))
                {
                    // GetWatchData writes RelayIp, RoomId and CopyId only when FPS samples exist,
                    // so without FPS data these request fields stay unset.
                    req.frame_log.relay_ip = dicWatchData[WatchData.RelayIp].ToString();
                }
                if (dicWatchData.ContainsKey(WatchData.RoomId))
                {
                    req.frame_log.room_id = (ulong)dicWatchData[WatchData.RoomId];
                }
                if (dicWatchData.ContainsKey(WatchData.CopyId))
                {
                    req.frame_log.copy_id = (int)dicWatchData[WatchData.CopyId];
                }

                // The filled request goes to the match's prediction-data record before the RPC
                // call below sends it.
                game.Main_EntityWorld.MatchFightRecord.predictDataRecord.SendPredictDataInfo(req, game);

                ((C2SDynamicService)RpcNet.stubDynamicS).FrameLog(RpcNet.Instance.SetCallBack(ResFrameLogRequest, ServerType.Dynamic), req, null);

                // Logs dicWatchData as it was sent; this must come before ClearData, which empties
                // it.
                PrintLog();

                // Leaves every buffer empty after the report; isCollectStart stays false until
                // StartCollect runs again.
                ClearData();
            }
        }

        /// <summary>
        /// Callback for the FrameLog RPC. An error stub is logged and its code shown as a UI tip, a
        /// null response is only logged, and a successful response needs no handling.
        /// </summary>
        void ResFrameLogRequest(ProtoBuf.IExtensible requestStub, ProtoBuf.IExtensible responseStub, ProtoBuf.IExtensible errorStub)
        {
            if (errorStub != null)
            {
                protocol.Error errorRes = (protocol.Error)errorStub;
                LSLog.LogError("ResFrameLogRequestError: " + errorRes.code.ToString());
                this.Broadcast(DgMsgID.UGUI, "UGUI_Prompt_TipsCtrl", (object)errorRes.code);
            }
            else if (responseStub == null)
            {
                LSLog.LogError("ResFrameLogRequest: responseStub == null");
            }
        }

        /// <summary>
        /// Resets every accumulator and the summary. frameNoDiffHist is refilled with MAX_HIST_DIFF
        /// + 1 zeros rather than left empty, because AddToFrameNoDiffHist increments by index
        /// without checking the list length.
        /// </summary>
        void ClearData()
        {
            netLagTotalTime = 0;
            netLagCount = 0;
            logicLagTotalTime = 0;
            logicLagCount = 0;
            frameLostRate = 0;

            framePingList.Clear();
            battlePingList.Clear();
            socialPingList.Clear();
            logicPingList.Clear();

            fpsList.Clear();

            dicWatchData.Clear();
            sorter.Clear();

            collectStartTime = DateTime.MinValue;

            sendFrameNo.Clear();
            frameNoDiffHist.Clear();
            for (int i = 0; i <= MAX_HIST_DIFF; i++)
            {
                frameNoDiffHist.Add(0);
            }
            frameNoDiffHist_v2.Clear();
        }

        /// <summary>
        /// Comparison handed to List.Sort. It reloads the shared sorter with the single pair and
        /// returns its result. GetWatchData reads element 0 as the minimum and the last element as
        /// the maximum, so this must order ascending.
        /// </summary>
        int SortList(double a, double b)
        {
            sorter.Clear();
            sorter.AddSortRule(a, b, true);
            return sorter.DoSort();
        }

        /// <summary>
        /// 获取战斗信息数据
        /// </summary>
        /// <returns></returns>
        public void GetWatchData()
        {
            // Rebuilt from scratch on each call, so keys for lists that are now empty disappear.
            dicWatchData.Clear();

            // A lag total with no counted lag is discarded, keeping the count and the time
            // consistent.
            if (netLagCount == 0) netLagTotalTime = 0;
            dicWatchData[WatchData.NetLagCount] = netLagCount;
            dicWatchData[WatchData.NetLagTotalTime] = netLagTotalTime;
            if (logicLagCount == 0) logicLagTotalTime = 0;
            dicWatchData[WatchData.LogicLagCount] = logicLagCount;
            dicWatchData[WatchData.LogicLagTotalTime] = logicLagTotalTime;
            dicWatchData[WatchData.FrameLostRate] = frameLostRate;

            // Each list block runs only when it has samples; an empty list leaves its four keys
            // absent.
            if (framePingList.Count > 0)
            {
                // Sorting in place is needed before the min, max and median reads below. It also
                // changes the order seen by anything that reads the list afterwards.
                framePingList.Sort(SortList);
                dicWatchData[WatchData.FrameMinPing] = framePingList[0];
                dicWatchData[WatchData.FrameMaxPing] = framePingList[framePingList.Count - 1];
                dicWatchData[WatchData.FrameAvgPing] = GetListAvgValue(framePingList);
                dicWatchData[WatchData.FrameMedianPing] = GetListMedianValue(framePingList);
            }
            if (battlePingList.Count > 0)
            {
                battlePingList.Sort(SortList);
                dicWatchData[WatchData.BattleMinPing] = battlePingList[0];
                dicWatchData[WatchData.BattleMaxPing] = battlePingList[battlePingList.Count - 1];
                dicWatchData[WatchData.BattleAvgPing] = GetListAvgValue(battlePingList);
                dicWatchData[WatchData.BattleMedianPing] = GetListMedianValue(battlePingList);
            }
            if (socialPingList.Count > 0)
            {
                socialPingList.Sort(SortList);
                dicWatchData[WatchData.SocialMinPing] = socialPingList[0];
                dicWatchData[WatchData.SocialMaxPing] = socialPingList[socialPingList.Count - 1];
                dicWatchData[WatchData.SocialAvgPing] = GetListAvgValue(socialPingList);
                dicWatchData[WatchData.SocialMedianPing] = GetListMedianValue(socialPingList);
            }
            if (logicPingList.Count > 0)
            {
                logicPingList.Sort(SortList);
                dicWatchData[WatchData.LogicMinPing] = logicPingList[0];
                dicWatchData[WatchData.LogicMaxPing] = logicPingList[logicPingList.Count - 1];
                dicWatchData[WatchData.LogicAvgPing] = GetListAvgValue(logicPingList);
                dicWatchData[WatchData.LogicMedianPing] = GetListMedianValue(logicPingList);
            }
            if (fpsList.Count > 0)
            {
                fpsList.Sort(SortList);
                dicWatchData[WatchData.MinFPS] = fpsList[0];
                dicWatchData[WatchData.MaxFPS] = fpsList[fpsList.Count - 1];
                dicWatchData[WatchData.AvgFPS] = GetListAvgValue(fpsList);
                dicWatchData[WatchData.MedianFPS] = GetListMedianValue(fpsList);
                dicWatchData[WatchData.RelayIp] = game.lsFramework.GetRelayIp();
                dicWatchData[WatchData.RoomId] = game.BattleSeedData.roomID;
                dicWatchData[WatchData.CopyId] = game.BattleSeedData.copyID;
            }
        }

        /// <summary>
        /// Arithmetic mean. An empty list returns 0, although GetWatchData only passes non-empty
        /// lists.
        /// </summary>
        double GetListAvgValue(List<double> list)
        {
            double avg = 0;
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    avg += item;
                }
                avg /= list.Count;
            }
            return avg;
        }

        /// <summary>
        /// Expects a sorted list. With an even count the two middle elements are averaged: for 4
        /// items medianIdx is 2, giving (list[1] + list[2]) / 2. With an odd count, 5 items give
        /// medianIdx 3 and return list[2]. A null or empty list yields 0.
        /// </summary>
        double GetListMedianValue(List<double> list)
        {
            double medianValue = 0;
            if (list != null && list.Count > 0)
            {
                int count = list.Count;
                int medianIdx = 0;
                if (count % 2 == 0)
                {
                    medianIdx = count / 2;
                    if (medianIdx < count)
                    {
                        // The float literal divisor is promoted to double, so the result keeps
                        // double precision.
                        medianValue = (list[medianIdx - 1] + list[medianIdx]) / 2.0f;
                    }
                    else
                    {
                        medianValue = list[medianIdx - 1];
                    }
                }
                else
                {
                    medianIdx = (count + 1) / 2;
                    medianValue = list[medianIdx - 1];
                }
            }

            return medianValue;
        }

        /// <summary>
        /// Fraction of consecutive pairs in which the value rose by more than
        /// PING_JITTER_THRESHOLD, in the list's current order. For 50, 200, 180 the rises are 150
        /// and -20, so one of two pairs counts and the rate is 0.5. Fewer than two items gives 0.
        /// </summary>
        float GetListJitter(List<double> list)
        {
            float jitterState = 0.0F;
            float hasPrepareNum = 0.0F;
            float jitterRate = 0.0F;
            for (int i = 1; i < list.Count; i++)
            {
                hasPrepareNum++;

                double num = list[i] - list[i - 1];
                if (num > PING_JITTER_THRESHOLD)
                {
                    jitterState++;
                }
            }

            if (hasPrepareNum > 0)
            {
                jitterRate = jitterState / hasPrepareNum;
            }

            return jitterRate;
        }

        /// <summary>
        /// 设置网络卡帧的数据
        /// </summary>
        /// <param name="lagDuration">卡帧持续时间</param>
        /// <param name="type">卡帧类型</param>
        public void SetCollectDataLag(double lagDuration, LagType type)
        {
            // The switch ignores lag of any other LagType.
            if (isCollectStart)
            {
                switch (type)
                {
                    case LagType.NetLag:
                        netLagTotalTime += lagDuration;
                        netLagCount += 1;
                        break;
                    case LagType.LogicLag:
                        logicLagTotalTime += lagDuration;
                        logicLagCount += 1;
                        break;
                }
            }
        }

        /// <summary>
        /// 设置丢帧率
        /// </summary>
        /// <param name="rate">丢帧率</param>
        public void SetCollectDataFramLostRate(double rate)
        {
            if (isCollectStart)
            {
                frameLostRate = rate;
            }
        }

        /// <summary>
        /// 设置通过帧同步上报的ping值数据
        /// </summary>
        /// <param name="ping"></param>
        public void SetCollectDataFramePing(double ping)
        {
            if (isCollectStart)
            {
                //本来iping正常值就比较少，上报给统计的时候就不报0了
                if (ping == 0)
                {
                    // Zero readings are dropped so they don't pull down the minimum, average and
                    // median; the same rule holds in the battle, social and logic ping setters.
                    return;
                }
                framePingList.Add(ping);
            }

        }

        /// <summary>
        /// 设置战斗服的ping数据
        /// </summary>
        /// <param name="ping"></param>
        public void SetCollectDataBattlePing(double ping)
        {
            if (isCollectStart)
            {
                //本来iping正常值就比较少，上报给统计的时候就不报0了
                if (ping == 0)
                {
                    return;
                }
                battlePingList.Add(ping);
            }

        }

        /// <summary>
        /// 设置通过聊天服务的ping值数据
        /// </summary>
        /// <param name="ping"></param>
        public void SetCollectDataSocialPing(double ping)
        {
            if (isCollectStart)
            {
                //本来iping正常值就比较少，上报给统计的时候就不报0了
                if (ping == 0)
                {
                    return;
                }
                socialPingList.Add(ping);
            }
        }

        /// <summary>
        /// 设置逻辑服的ping数据
        /// </summary>
        /// <param name="ping"></param>
        public void SetCollectDataLogicPing(double ping)
        {
            if (isCollectStart)
            {
                //本来iping正常值就比较少，上报给统计的时候就不报0了
                if (ping == 0)
                {
                    return;
                }
                logicPingList.Add(ping);
            }
        }

        /// <summary>
        /// Unlike the ping setters, this keeps zero samples, and every value goes into the FPS min,
        /// max, average and median.
        /// </summary>
        public void SetCollectDataFPS(double ping)
        {
            if (isCollectStart)
            {
                fpsList.Add(ping);
            }
        }

        /// <summary>
        /// 设置发包帧
        /// </summary>
        /// <param name="input_id">对应服务器Id</param>
        /// <param name="frameNo">当前发包帧</param>
        public void SetFrameNo_Send(int input_id, uint frameNo)
        {
            if (isCollectStart)
            {
                // Only the first send after a reset is stored per input id. Later sends are
                // ignored until SetFrameNo_Recv zeroes the entry, so a gap is measured from the
                // oldest unanswered send. A frameNo of 0 looks the same as no record.
                uint recordFrameNo = 0;
                sendFrameNo.TryGetValue(input_id, out recordFrameNo);
                if (recordFrameNo == 0)
                {
                    sendFrameNo[input_id] = frameNo;
                }
            }
        }

        /// <summary>
        /// 设置收包帧
        /// </summary>
        /// <param name="input_id"></param>
        /// <param name="frameNo"></param>
        public void SetFrameNo_Recv(int input_id, uint frameNo)
        {
            if (isCollectStart)
            {
                uint oldFrameNo = 0;
                // A receive with no recorded send, or after the entry was already used, adds
                // nothing.
                if (sendFrameNo.TryGetValue(input_id, out oldFrameNo))
                {
                    if (oldFrameNo != 0)
                    {
                        // Unsigned subtraction: a send at 100 and a receive at 103 give 3. A
                        // receive number below the send wraps to a huge value, which
                        // AddToFrameNoDiffHist puts in the last bucket.
                        uint diffFrameNo = frameNo - oldFrameNo;
                        AddToFrameNoDiffHist(diffFrameNo);
                        // Zeroing the entry lets SetFrameNo_Send record the next send for this id.
                        sendFrameNo[input_id] = 0;
                    }
                }
            }
        }

        //新增直方图处理逻辑
        public void SetFrameNo(int input_id, long sendFrameNo, long recvFrameNo)
        {
            if (isCollectStart)
            {
                // Takes the gap directly from both frame numbers, with no per-id state. The
                // sendFrameNo here is the parameter, which hides the field of the same name.
                long diffFrameNo = recvFrameNo - sendFrameNo;
                AddToFrameNoDiffHist_v2(diffFrameNo);
            }
        }

        private void AddToFrameNoDiffHist(uint num)
        {
            if (isCollectStart)
            {
                // Casting a uint above int.MaxValue gives a negative int, so the index < 0 test
                // catches wrapped gaps, and anything over 10 is capped. A gap of 3 increments
                // bucket 3; a gap of 25 increments bucket 10.
                int index = (int)num;
                if (index < 0 || index > MAX_HIST_DIFF)
                {
                    index = MAX_HIST_DIFF;
                }

                frameNoDiffHist[index] += 1;
            }
        }
        private void AddToFrameNoDiffHist_v2(long num)
        {
            if (isCollectStart)
            {
                // Unlike the fixed histogram, gaps of 0 or less and gaps above 1000 are discarded
                // rather than capped. Each kept gap becomes a dictionary key, created on first
                // use.
                if (num > 1000 || num <= 0)
                {
                    return;
                }
                
                int index = (int)num;
                if (frameNoDiffHist_v2.ContainsKey(index))
                {
                    frameNoDiffHist_v2[index] += 1;
                }
                else
                {
                    frameNoDiffHist_v2[index] = 1;
                }
            }
        }

        public override void Destroy()
        {
            // Only the summary dictionary is cleared here before the base teardown; the sample
            // lists are left as they are.
            if (dicWatchData != null) dicWatchData.Clear();
            base.Destroy();
        }

        public void SetDebugSetting()
        {
        }

        //    debug最后打印出来的log    

        private void PrintLog()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("******------      SendWatchData  start    ------");

            foreach (var item in dicWatchData)
            {
                sb.AppendLine(item.Key.ToString() + " : " + item.Value.ToString());
            }

            sb.AppendLine("------      SendWatchData  end    ------******");

            Log(sb.ToString());
        }

        private void PrintPingLog()
        {
            // The ping lists pass true so each is logged with its jitter rate. The v2 frame-gap
            // histogram is logged separately using the same delay ranges.
            PrintListLog(framePingList, "framePingList", true);
            PrintListLog(battlePingList, "battlePingList", true);
            PrintListLog(socialPingList, "socialPingList", true);
            PrintListLog(logicPingList, "logicPingList", true);
            PrintFrameNoDiffHistLog(frameNoDiffHist_v2, "frameNoDiffHist Statistic");
        }

        /// <summary>
        /// Logs every value, the count, the mean and how many values fall in each of the seven
        /// GetRangeIndex ranges. The range lines are skipped for an empty list, which also keeps
        /// GetPercent from dividing by zero.
        /// </summary>
        private void PrintListLog(List<double> list, string listName, bool bCalcJitter=false)
        {
            if (bCalcJitter)
            {
                double jitterRate = GetListJitter(list);
                Log("******------      " + listName + "  jitterRate: " + jitterRate);
            }

            var totalNum = list.Count;
            double avg = 0;
            int[] num_list = { 0, 0, 0, 0, 0, 0, 0 };
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("******------      " + listName + "  start    ------");
            foreach (double val in list)
            {
                sb.Append(val.ToString() + ", ");
                avg += val;
                // Values are truncated to int before bucketing, so 32.9 lands in the 0-32 range.
                num_list[GetRangeIndex((int)val)] += 1;
            }
            sb.AppendLine("总次数：  " + totalNum);
            if (totalNum > 0)
            {
                sb.AppendLine("均值：" + (avg / totalNum).ToString("F2"));
                sb.AppendLine($"  0-32  ：{num_list[0]}，占比：{GetPercent(num_list[0], totalNum)}%");
                sb.AppendLine($" 32-48  ：{num_list[1]}，占比：{GetPercent(num_list[1], totalNum)}%");
                sb.AppendLine($" 48-64  ：{num_list[2]}，占比：{GetPercent(num_list[2], totalNum)}%");
                sb.AppendLine($" 64-80  ：{num_list[3]}，占比：{GetPercent(num_list[3], totalNum)}%");
                sb.AppendLine($" 80-128 ：{num_list[4]}，占比：{GetPercent(num_list[4], totalNum)}%");
                sb.AppendLine($"128-192 ：{num_list[5]}，占比：{GetPercent(num_list[5], totalNum)}%");
                sb.AppendLine($"   >192 ：{num_list[6]}，占比：{GetPercent(num_list[6], totalNum)}%");
            }
            sb.AppendLine("");
            sb.AppendLine("******------      " + listName + "  end    ------");

            Log(sb.ToString());
        }

        /// <summary>
        /// Weighted mean of the v2 histogram, where each gap key is multiplied by its count. Keys 2
        /// (count 3) and 4 (count 1) give (6 + 4) / 4, formatted with two decimals as 2.50.
        /// </summary>
        public string GetFrameLogicPing()
        {
            int nTotalNum = 0;
            UInt64 nTotalLogicVal = 0;
            foreach (var dic in frameNoDiffHist_v2)
            {
                nTotalNum += dic.Value;
                nTotalLogicVal += (UInt64)(dic.Key * dic.Value);
            }
            string avgLogicPing = ((float)nTotalLogicVal / nTotalNum).ToString("F2");
            return avgLogicPing;
        }
        
        /// <summary>
        /// Same layout as PrintListLog but over gap counts: each key is a delay and its value is
        /// how often it occurred. The total, mean and range counts are therefore weighted by the
        /// counts.
        /// </summary>
        private void PrintFrameNoDiffHistLog(Dictionary<int, int> list, string listName)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("******------      " + listName + "  start    ------");
            sb.AppendLine("");
            sb.AppendLine("延迟:    数量");
            int n = 0;
            UInt64 logic = 0;
            int[] rangeIdxList = { 0, 0, 0, 0, 0, 0, 0 };
            foreach (var dic in list)
            {
                string str = "延迟: " + dic.Key + "        次数 " + dic.Value;
                sb.AppendLine(str);
                n += dic.Value;
                logic += (UInt64)(dic.Key * dic.Value);
                rangeIdxList[GetRangeIndex(dic.Key)] += dic.Value;
            }
            sb.AppendLine("总次数：  " + n);
            if (n > 0)
            {
                sb.AppendLine("延迟均值：" + ((float)logic / n).ToString("F2"));
                sb.AppendLine($"  0-32  ：{rangeIdxList[0]}，占比：{GetPercent(rangeIdxList[0], n)}%");
                sb.AppendLine($" 32-48  ：{rangeIdxList[1]}，占比：{GetPercent(rangeIdxList[1], n)}%");
                sb.AppendLine($" 48-64  ：{rangeIdxList[2]}，占比：{GetPercent(rangeIdxList[2], n)}%");
                sb.AppendLine($" 64-80  ：{rangeIdxList[3]}，占比：{GetPercent(rangeIdxList[3], n)}%");
                sb.AppendLine($" 80-128 ：{rangeIdxList[4]}，占比：{GetPercent(rangeIdxList[4], n)}%");
                sb.AppendLine($"128-192 ：{rangeIdxList[5]}，占比：{GetPercent(rangeIdxList[5], n)}%");
                sb.AppendLine($"   >192 ：{rangeIdxList[6]}，占比：{GetPercent(rangeIdxList[6], n)}%");
            }
            sb.AppendLine("");
            sb.AppendLine("******------      " + listName + "  end    ------");

            Log(sb.ToString());
        }

        /// <summary>
        /// Maps a value to one of seven ranges whose upper ends are 32, 48, 64, 80, 128 and 192,
        /// each inclusive. For example, 40 gives 1, 192 gives 5 and 193 gives 6; zero and negative
        /// values fall in 0.
        /// </summary>
        int GetRangeIndex(int val)
        {
            if (val <= 32)
                return 0;
            else if (val > 32 && val <= 48)
                return 1;
            else if (val > 48 && val <= 64)
                return 2;
            else if (val > 64 && val <= 80)
                return 3;
            else if (val > 80 && val <= 128)
                return 4;
            else if (val > 128 && val <= 192)
                return 5;
            else
                return 6;
        }

        /// <summary>
        /// Percentage with two decimals; every caller invokes it only when the total is non-zero.
        /// </summary>
        string GetPercent(int num, int allNum)
        {
            return ((float)num / allNum * 100).ToString("F2");
        }

        void PrintCollectTimeSpan()
        {
            // Measured before ClearData resets the start time to MinValue.
            TimeSpan nowTimeSpan = DateTime.Now - collectStartTime;
            Log("******------      total collect data time(ms): " + nowTimeSpan.TotalMilliseconds);
        }

        /// <summary>
        /// Every message from this class goes to the lagRecord module of the game log manager at
        /// debug level.
        /// </summary>
        public void Log(string msg)
        {
            game.gameLogManager.LogDebug(GameLogModule.lagRecord, msg);
        }
    }
}
