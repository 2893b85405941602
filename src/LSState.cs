/*
 * A state in a hierarchy of states. Each state keeps its substates by StateID and tracks the
 * current one, plus the last and the requested next substate ID. Update runs this state's own
 * logic, moves to NextSubStateID when it differs from the current substate, then updates that
 * substate, so one call drives the whole active chain. SetSubState ends the old substate, begins
 * the new one and raises OnStateChange; substates whose type name is listed in
 * breakPointStateIDList hold the switch back and raise breakpoint events. Input and animation
 * events, and messages sent down, pass to the current substate; unhandled messages sent up go to
 * the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData;
using GFramework;
using System;

namespace BattleLogic
{
    public class LSState : LSBase, ISnapshotable
    {
        /// <summary>
        /// Invoked from OnSubStateChanged with the new substate's ID, the transition parameters and
        /// the previous substate ID.
        /// </summary>
        public LSDelegate<int, object[], int> OnStateChange;
        /// <summary>
        /// Invoked when a requested substate matches a breakpoint entry, with the requested ID, the
        /// parameters, and the current substate ID or -1 when there is none.
        /// </summary>
        public LSDelegate<int, object[], int> OnBreakPointStateChange;
        /// <summary>
        /// Invoked with the requested ID, the parameters and the breakpoint ID when a switch is
        /// requested while the breakpoint substate is current.
        /// </summary>
        public LSDelegate<int, object[], int> OnBreakPointLastFrame;
        /// <summary>
        /// The single listener set by SetStateListener. It receives arrays whose first element is
        /// "StateBegin" or "StateEnd".
        /// </summary>
        private Action<object[]> stateCallback;


        /// <summary>
        /// Substates keyed by StateID. Dictionary.Add throws on a duplicate ID. The parameterless
        /// constructor leaves this null.
        /// </summary>
        private Dictionary<int, LSState> SubStateDict;

        /// <summary>
        /// ID of the substate left by the last successful switch. It starts at -1 and is not
        /// updated when there was no current substate.
        /// </summary>
        public int LastSubStateID;

        public int StateID;

        /// <summary>
        /// Requested substate ID, read by Update. After a successful SetSubState it is -1, so the
        /// next Update calls SetSubState(-1), which changes nothing unless some substate uses ID
        /// -1.
        /// </summary>
        public int NextSubStateID;

        public LSState CurSubState
        {
            get
            {
                return _curSubState;
            }
        }

        /// <summary>
        /// Excluded from snapshots; Overwrite_Custom re-links it from the dictionary.
        /// </summary>
        [IgnoreSnapshot]
        public LSState _parentState = null;

        /// <summary>
        /// Excluded from snapshots; Overwrite_Custom and OverrideData pick it again by StateID.
        /// </summary>
        [IgnoreSnapshot]
        public LSState _curSubState = null;

        /// <summary>
        /// Read by GetRandomParam, which returns -1 for names not present.
        /// </summary>
        public Dictionary<string, int> randomParamDic = new Dictionary<string, int>();

        /// <summary>
        /// Entries are compared with the requested substate's ToString() after removing
        /// "BattleLogic.LS" and changing "AI" to "AI_". For a type without a ToString override,
        /// BattleLogic.LSAIMove gives "AI_Move".
        /// </summary>
        public List<string> breakPointStateIDList = new List<string>();

        /// <summary>
        /// The ID requested while leaving a breakpoint substate; -2 until such a request is stored.
        /// </summary>
        public int curBreakPointNextStateID = -2;

        /// <summary>
        /// ID of the substate that last matched a breakpoint, or -2 when none is pending.
        /// </summary>
        public int curBreakPointID = -2;
        /// <summary>
        /// Parameters saved together with curBreakPointNextStateID; not part of snapshots.
        /// </summary>
        [IgnoreSnapshot]
        public object[] nextStateParameter;
        public LSState()
        {
        }
        public LSState(LSGame game, int stateid, LSState parent)
            : base(game)
        {
            // -1 means no substate was left and none is requested.
            this.LastSubStateID = -1;
            this.NextSubStateID = -1;
            this.StateID = stateid;
            _parentState = parent;

            SubStateDict = new Dictionary<int, LSState>();
        }
        protected virtual void OnStateInit()
        {
            // Init clears the current substate at every level, because each substate runs the same
            // method in turn.
            _curSubState = null;
            foreach (var sub in SubStateDict.Values)
            {
                sub.OnStateInit();
            }
        }
        /// <summary>
        /// 编辑器里状态,一下直接设置状态,这里不根据规则判断
        /// </summary>
        public void AIEditorStateBegin(LSState state, object[] param)
        {
            // Skips every SetSubState rule: no breakpoint check, the previous substate is not
            // ended, and LastSubStateID and OnStateChange are left untouched.
            _curSubState = state;
            _curSubState.BeginState(param);
        }
        protected virtual void OnStateInit(object parameter)
        {
            // Same reset as the parameterless OnStateInit, with the parameter passed down to every
            // substate.
            _curSubState = null;
            foreach (var sub in SubStateDict.Values)
            {
                sub.OnStateInit(parameter);
            }
        }
        protected virtual void OnStateDestroy()
        {
            // Clears the current substate and passes destruction down to every substate, not only
            // the active one.
            _curSubState = null;
            foreach (var sub in SubStateDict.Values)
            {
                sub.OnStateDestroy();
            }
        }
        
        protected virtual void OnStateBegin(object[] parameter)
        {

        }
        /// <summary>
        /// 状态结束时会调用
        /// </summary>
        protected virtual void OnStateEnd()
        {

        }
        protected virtual void OnUpdate()
        {

        }
        /// <summary>
        /// 状态转换时都会调用
        /// </summary>
        protected virtual void OnSubStateChanged(object[] command, int lastSubStateID)
        {
            // Called after the new substate has begun, so _curSubState is already the new state
            // here.
            if (OnStateChange != null)
                OnStateChange(_curSubState.StateID, command, lastSubStateID);

        }
        protected void BeginState(object[] parameter)
        {
            if (stateCallback != null)
            {
                // Puts the tag in front of the parameters. For parameters {5, "x"} the listener
                // gets {"StateBegin", 5, "x"}; for null it gets {"StateBegin"}. The listener runs
                // before OnStateBegin.
                object[] objs = new object[(parameter == null ? 0 : parameter.Length) + 1];
                objs[0] = "StateBegin";
                if (parameter != null) parameter.CopyTo(objs, 1);
                stateCallback(objs);
            }
            this.OnStateBegin(parameter);
        }
        protected void EndState()
        {
            // The deepest active substate ends first, then this state, then the listener.
            // _curSubState is kept, not cleared.
            if (_curSubState != null)
            {
                _curSubState.EndState();
            }
            this.OnStateEnd();
            if (stateCallback != null)
            {
                stateCallback(new object[] { "StateEnd" });
            }
        }
        /// <summary>
        /// 添加一个子状态
        /// </summary>
        protected void AddSubState(LSState substate)
        {
            if (substate == null)
            {
                LSLog.LogError("substate == null");
            }
            SubStateDict.Add(substate.StateID, substate);
        }
        /// <summary>
        /// 移除一个子状态
        /// </summary>
        protected void RemoveSubState(LSState substate)
        {
            SubStateDict.Remove(substate.StateID);
        }

        public LSState FindSubState(int stateID)
        {
            LSState ret;
            // Unknown IDs give null.
            if (SubStateDict.TryGetValue(stateID, out ret))
            {
                return ret;
            }
            return null;
        }

        public virtual int GetRandomParam(string name)
        {
            if (randomParamDic.ContainsKey(name))
            {
                return randomParamDic[name];
            }
            return -1;
        }
        /// <summary>
        /// 设置转换到一个新的子状态
        /// </summary>
        protected bool SetSubState(int stateid, object[] parameter)
        {
            LSState newState;
            // An unknown ID returns false and changes nothing.
            if (SubStateDict.TryGetValue(stateid, out newState))
            {
                foreach (var ss in breakPointStateIDList)
                {
                    // The type name is rebuilt for each list entry. A match records the ID and
                    // refuses the switch, so the substate is not entered.
                    string atype = newState.ToString();
                    atype = atype.Replace("BattleLogic.LS", "");
                    atype = atype.Replace("AI", "AI_");
                    if (atype == ss)
                    {
                        curBreakPointID = stateid;
                        if (OnBreakPointStateChange != null)
                        {
                            int curStateID = -1;
                            if (_curSubState != null)
                            {
                                curStateID = _curSubState.StateID;
                            }
                            OnBreakPointStateChange(stateid, parameter, curStateID);
                        }
                        return false;
                    }
                }
                if (_curSubState != null)
                {
                    // If the breakpoint substate has become current (for example through
                    // AIEditorStateBegin), the next request is refused. The request is stored in
                    // curBreakPointNextStateID and nextStateParameter, and the breakpoint is
                    // cleared to -2.
                    if (curBreakPointID == _curSubState.StateID)
                    {
                        OnBreakPointLastFrame(stateid, parameter, curBreakPointID);
                        curBreakPointID = -2;
                        curBreakPointNextStateID = stateid;
                        nextStateParameter = parameter;
                        return false;
                    }
                }

                // Normal switch order: record the last ID, end the old substate with its own
                // substates, mark the new ID as next, begin it, reset next to -1, then notify. A
                // request for the current ID ends that substate and begins it again.
                if (_curSubState != null)
                {
                    this.LastSubStateID = _curSubState.StateID;
                    _curSubState.EndState();
                }
                this.NextSubStateID = newState.StateID;
                _curSubState = newState;
                _curSubState.BeginState(parameter);
                this.NextSubStateID = -1;
                OnSubStateChanged(parameter, this.LastSubStateID);
                return true;

            }
            return false;
        }

        public LSState GetParentState()
        {
            return _parentState;
        }
        public int GetSubStateID()
        {
            // Throws a NullReferenceException when there is no current substate; GetCurSubStateID
            // returns -1 instead.
            return GetSubState().StateID;
        }

        public LSState GetSubState()
        {
            return _curSubState;
        }
        public void SetNextSubState(int stateid)
        {
            // The switch takes place on this state's next Update, not immediately.
            this.NextSubStateID = stateid;
        }
        protected bool SetSubState(int stateid)
        {
            return SetSubState(stateid, null);
        }
        protected bool SetSubState(Enum stateid)
        {
            // Convert.ToInt32 turns the enum into its underlying numeric value, which must match a
            // StateID.
            return SetSubState(Convert.ToInt32(stateid), null);
        }
        public bool GotoSubState(int stateid)
        {
            return SetSubState(stateid, null);
        }
        /// <summary>
        /// The id may be given as any state type enum; its value is the StateID.
        /// </summary>
        public bool GotoSubState(Enum stateid, params object[] command)
        {
            return SetSubState(Convert.ToInt32(stateid), command);
        }
        public bool GotoBrotherState(Enum stateid, params object[] command)
        {
            // Asks the parent to switch its own current substate. This needs a parent, so it does
            // not work on a root state.
            return _parentState.GotoSubState(Convert.ToInt32(stateid), command);
        }
        public bool GotoSubState(int stateid, params object[] command)
        {
            return SetSubState(stateid, command);
        }

        public bool GotoBrotherState(int stateid)
        {
            return _parentState.GotoSubState(stateid, null);
        }
        public bool GotoBrotherState(int stateid, params object[] command)
        {
            return _parentState.GotoSubState(stateid, command);
        }
        public void Init()
        {
            OnStateInit();
        }
        public void Init(object parameter)
        {
            OnStateInit(parameter);
        }
        public void Destroy()
        {
            OnStateDestroy();
        }
        public void Update()
        {
            // OnUpdate runs first, so a SetNextSubState call made there takes effect in this same
            // Update.
            OnUpdate();

            // With no current substate, the pending ID is tried on every Update until one matches.
            if (_curSubState == null)
            {
                SetSubState(NextSubStateID, null);
            }
            else if (NextSubStateID != _curSubState.StateID)
            {
                SetSubState(NextSubStateID, null);
            }

            if (_curSubState != null)
            {
                // The substate, newly begun or not, is updated in the same call, so the whole
                // active chain advances together.
                _curSubState.Update();
            }
        }
        protected int GetCurSubStateID()
        {
            if (_curSubState == null)
            {
                return -1;
            }
            return _curSubState.StateID;
        }
        public virtual void OnAnimateEnd(string strName)
        {
            // Events reach only the current substate and pass down the active chain. Overrides can
            // handle them at this level instead.
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.OnAnimateEnd(strName);
        }

        public virtual void DirectInput(LSVector dir, bool bIsRun = true)
        {
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.DirectInput(dir, bIsRun);
        }

        public virtual void AIDirectInput(LSVector dir)
        {
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.AIDirectInput(dir);
        }

        public virtual void InputDegree(int degree)
        {
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.InputDegree(degree);
        }

        public virtual void OnAnimationEvent(LSAniEventType type, object[] obj)
        {
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.OnAnimationEvent(type, obj);
            
        }

        public virtual void OnActingNormalEnd(string ActingName)
        {
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.OnActingNormalEnd(ActingName);
        }

        public virtual void OnActingNormalSwitch(string ActingName)
        {
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.OnActingNormalSwitch(ActingName);
        }

        public virtual void OnKeyDown(InputKeyDefine input)
        {
            if (null == _curSubState)
            {
                return;
            }
            _curSubState.OnKeyDown(input);
        }
        public virtual void SetStateListener(Action<object[]> callback)
        {
            // Replaces any previous listener; only one can be set.
            stateCallback = callback;
        }
        public override void PlugInMsgPipe(IMsgPipe thePipe)
        {
            // A pipe that is one of this state's substates is not plugged in. Substates are
            // reached through the DispatchMsg_Down overrides while they are current.
            foreach (LSState ss in SubStateDict.Values)
            {
                if (ss == thePipe)
                {
                    return;
                }
            }
            base.PlugInMsgPipe(thePipe);
        }

        protected override bool DispatchMsg_Up(int msgId, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            bool bDispatched = false;
            // The base dispatch goes first. If it is not handled, the parent processes the message
            // with no excluded pipe and depth 0, so the message moves up toward the root until
            // some level handles it.
            bDispatched = base.DispatchMsg_Up(msgId, direction);

            if (!bDispatched && _parentState != null)
            {
                bDispatched = _parentState.ProcessMsg(msgId, direction, null, 0);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Up<T>(int msgId, T arg, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            bool bDispatched = false;
            // Same upward fallback, carrying one argument; the overloads below differ only in
            // argument count.
            bDispatched = base.DispatchMsg_Up<T>(msgId, arg, direction);

            if (!bDispatched && _parentState != null)
            {
                bDispatched = _parentState.ProcessMsg<T>(msgId, arg, direction, null, 0);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Up<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            bool bDispatched = false;
            bDispatched = base.DispatchMsg_Up<T, U>(msgId, arg1, arg2, direction);

            if (!bDispatched && _parentState != null)
            {
                bDispatched = _parentState.ProcessMsg<T, U>(msgId, arg1, arg2, direction, null, 0);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Up<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            bool bDispatched = false;
            bDispatched = base.DispatchMsg_Up<T, U, V>(msgId, arg1, arg2, arg3, direction);

            if (!bDispatched && _parentState != null)
            {
                bDispatched = _parentState.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3, direction, null, 0);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Up<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            bool bDispatched = false;
            bDispatched = base.DispatchMsg_Up<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction);

            if (!bDispatched && _parentState != null)
            {
                bDispatched = _parentState.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, null, 0);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down(int msgId, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            // The base dispatch goes first, then the current substate, unless that substate is the
            // excluded pipe. This keeps a message from going back down to the substate that sent
            // it up.
            bDispatched = base.DispatchMsg_Down(msgId, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                bDispatched = _curSubState.ProcessMsg(msgId, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T>(int msgId, T arg, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            // Same downward order for one argument; depth is passed on unchanged.
            bDispatched = base.DispatchMsg_Down<T>(msgId, arg, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                bDispatched = _curSubState.ProcessMsg<T>(msgId, arg, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            bDispatched = base.DispatchMsg_Down<T, U>(msgId, arg1, arg2, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                bDispatched = _curSubState.ProcessMsg<T, U>(msgId, arg1, arg2, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            bDispatched = base.DispatchMsg_Down<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                bDispatched = _curSubState.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            bDispatched = base.DispatchMsg_Down<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                bDispatched = _curSubState.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth);
            }

            return bDispatched;
        }
        public virtual void OverrideData(LSState state)
        {
            // Copies only the three IDs and the active path. Other fields and the breakpoint data
            // stay as they are.
            this.LastSubStateID = state.LastSubStateID;
            this.StateID = state.StateID;
            this.NextSubStateID = state.NextSubStateID;

            // Picks this state's own substate with the other state's current ID. If none matches,
            // the current substate becomes null and the recursion stops.
            LSState findstate = this.FindSubState(state.GetCurSubStateID());
            _curSubState = findstate;
            if (_curSubState != null)
            {
                _curSubState.OverrideData(state._curSubState);
            }

        }
        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            // _parentState, _curSubState and nextStateParameter carry [IgnoreSnapshot]; the links
            // are rebuilt by Overwrite_Custom, not from the buffer.
            SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }

        public virtual void Overwrite_Custom(LSState other)
        {
            // Builds the tree only when this state has no dictionary yet. Each substate is created
            // with Activator from the source substate's runtime type, which therefore needs a
            // public parameterless constructor. It is parented before its own Overwrite, which
            // builds its substates the same way.
            if (this.SubStateDict == null)
            {
                this.SubStateDict = new Dictionary<int, LSState>();


                foreach (var o in other.SubStateDict)
                {
                    LSState item = (Activator.CreateInstance(o.Value.GetType()) as LSState);
                    item._parentState = this;
                    item.Overwrite(o.Value);
                    this.SubStateDict.Add(o.Key, item);
                }
            }
            // Every substate is re-parented to this instance, since copied substates may still
            // point at the source's parent.
            foreach (var o in this.SubStateDict)
            {
                o.Value._parentState = this;
            }
            if (other._curSubState == null)
            {
                this._curSubState = null;
            }
            else
            {
                // The current substate is matched by StateID inside this state's own dictionary,
                // never taken from the source object.
                this._curSubState = this.FindSubState(other._curSubState.StateID);
                if (_curSubState == null)
                {
                    // When no match is found, the missing ID and every available key are logged,
                    // and the current substate stays null.
                    LSLog.LogError("[Overwrite]_curSubState is null StateID:" + other._curSubState.StateID);
                    foreach (var o in this.SubStateDict)
                    {
                        LSLog.LogError("[Overwrite] SubStateDict StateID:" + o.Key);
                    }
                }
            }
        }
        public virtual new void Overwrite(LSState other)
        {
            // Declared with new, so a call through an LSBase reference does not reach this method.
            if (HasOverwrite(this))
            {
                return;
            }
            if (other.SubStateDict == null)
                SubStateDict = null;
            else
            {
                if (SubStateDict == null) SubStateDict = new Dictionary<int, LSState>();
                // The dictionary keeps its identity and its entries are overwritten from the
                // source. OnStateChange, the breakpoint delegates, stateCallback and
                // nextStateParameter are not copied by this method.
                BattleLogicExtension.Overwrite(SubStateDict, other.SubStateDict);
            }
            this.LastSubStateID = other.LastSubStateID;
            this.StateID = other.StateID;
            this.NextSubStateID = other.NextSubStateID;
            if (other.randomParamDic == null)
                randomParamDic = null;
            else
            {
                if (randomParamDic == null) randomParamDic = new Dictionary<string, int>();
                GameData.GameDataExtension.Overwrite(randomParamDic, other.randomParamDic);
            }
            if (other.breakPointStateIDList == null)
                breakPointStateIDList = null;
            else
            {
                if (breakPointStateIDList == null) breakPointStateIDList = new List<string>();
                GameData.GameDataExtension.Overwrite(breakPointStateIDList, other.breakPointStateIDList);
            }
            this.curBreakPointNextStateID = other.curBreakPointNextStateID;
            this.curBreakPointID = other.curBreakPointID;
            // Runs last, so the parent and current substate links are rebuilt against the copied
            // dictionary and IDs.
            Overwrite_Custom(other);
        }
    }
}
