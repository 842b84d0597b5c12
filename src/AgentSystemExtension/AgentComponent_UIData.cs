/*
 * Bridges Lua agent scripts and the lab's UI and data services. Forwarding methods resolve
 * ISendUIMsgAction from the dependency-injection container on every call and pass a click, drag or
 * state change on to the UI. AddListener methods wrap a LuaFunction in a typed C# delegate and
 * register it with IVLabObjectData, IVLabUIAction or VLabObjectMgr.IVLabObject. Those services
 * later call the wrapper to pull data from Lua or push events into it, converting results into
 * JsonData, arrays, LineNodeData, bool, string or float. Double-click and lock-button wrappers are
 * kept in two lists so the matching Remove call can unregister the same delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AgentAttributeInCSharp;
using AgentSystem;
using ASEInteractive;
using ASETool;
using Autofac.Core;
using Autofac;
using LitJson;
using RalvoRo.VLabDataManager;
using NLua;
using ASEVLabGameMgr;
using SRVLAdapterVLab;
using SRInputInteractiveLib;
using SRInputDeviceLib;
using UnityEngine;

namespace AgentSystemExtension
{
    public class AgentComponent_UIData : AgentComponentBase
    {
        /// <summary>
        /// Pairs each Lua callback with the wrapper delegate registered for it. Every Add builds a
        /// new closure over the callback, so a freshly built wrapper would not compare equal to the
        /// registered one. RemoveListenerDoubleClickLabObj therefore looks the original up here.
        /// Adding the same callback twice stores two entries, and each remove takes out only the
        /// first match.
        /// </summary>
        private readonly List<KeyValuePair<LuaFunction, Action<string>>> m_DoubleClickLabObjActions = new List<KeyValuePair<LuaFunction, Action<string>>>();
        /// <summary>
        /// Same pairing for lock-button callbacks, read back by RemoveListenerOnLockButtonClick.
        /// </summary>
        private readonly List<KeyValuePair<LuaFunction, Action<string>>> m_LockButtonActions = new List<KeyValuePair<LuaFunction, Action<string>>>();

        /// <summary>
        /// Looks up the agent by id and attaches an interactive info object rooted at its agentObj,
        /// with objpath as the path under that root. Each later click on that object sends a
        /// left-click message carrying the agent id as a decimal string, e.g. id 42 becomes "42",
        /// with the click's screen and world positions.
        /// </summary>
        [AgentAttriInFunction()]
        public void BindClickInteractive(ulong id, string objpath, Action<Vector2, Vector3> callback)
        {
            // The agent returned here is dereferenced straight away, so id must belong to an
            // existing agent.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById(id);
            var interactivelua = DependencyInjection.Container.Resolve<ASEInteractive.ILuaInteractiveInfo>();
            // root and objPath are both set before the object reaches the interactive manager, so
            // the manager can locate the target when it registers it.
            interactivelua.root = agent.agentObj;
            interactivelua.objPath = objpath;
            // The handler captures id, so it always reports the bound agent whatever strObjPath,
            // eventType or strParam it receives. ISendUIMsgAction is resolved at click time, not
            // at bind time.
            interactivelua.OnClick += (string strObjPath, string eventType, Vector3 ScreenPosition, Vector3 WorldPosition, string strParam) =>
            {
                var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
                uimsg.SendLeftClickMsg(id.ToString(), ScreenPosition, WorldPosition);
            };
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // Registration comes last so the manager receives the object with its OnClick handler
            // already subscribed.
            interactiveMgr.AddPerformanceInteractive<ISRClickComponent>(interactivelua);
        }
        /// <summary>
        /// Sends the agent id as its decimal string plus the screen and world positions. The
        /// right-click and double-click forwarders below have the same shape and differ only in the
        /// Send method they call.
        /// </summary>
        [AgentAttriInFunction()]
        public void LeftClickInteractive(ulong id, string objpath, Vector2 screenPos, Vector3 worldPos)
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendLeftClickMsg(id.ToString(), screenPos, worldPos);
        }
        [AgentAttriInFunction()]
        public void RightClickInteractive(ulong id, string objpath, Vector2 screenPos, Vector3 worldPos)
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendRightClickMsg(id.ToString(), screenPos, worldPos);
        }

        /// <summary>
        /// Also writes a debug log line on every call before forwarding the double click.
        /// </summary>
        [AgentAttriInFunction()]
        public void LeftDoubleClickInteractive(ulong id, string objpath, Vector2 screenPos, Vector3 worldPos)
        {
            UnityEngine.Debug.Log("LeftDoubleClick");
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendLeftDoubleClickMsg(id.ToString(), screenPos, worldPos);
        }
        [AgentAttriInFunction()]
        public void RightDoubleClickInteractive(ulong id, string objpath, Vector2 screenPos, Vector3 worldPos)
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendRightDoubleClickMsg(id.ToString(), screenPos, worldPos);
        }

        /// <summary>
        /// Unlike the other click forwarders, id already arrives as a string and is passed through
        /// unchanged. The id is also written to the debug log.
        /// </summary>
        [AgentAttriInFunction()]
        public void LeapClickInteractive(string id, Vector2 screenPos, Vector3 worldPos)
        {
            UnityEngine.Debug.LogFormat("LeapClick:{0}", id);
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendLeapClickMsg(id, screenPos, worldPos);
        }

        /// <summary>
        /// Takes no position from the caller. The message uses the mouse position read from
        /// SRVLInputManager at the moment of the call, so a delayed call reports where the pointer
        /// is then, not where the click happened.
        /// </summary>
        [AgentAttriInFunction()]
        public void BlankClickInteractive()
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendBlankClickMsg(SRVLInputManager.mousePosition.Value);
        }

        /// <summary>
        /// Same as BlankClickInteractive, but for a double click on empty space, again using the
        /// live mouse position.
        /// </summary>
        [AgentAttriInFunction()]
        public void BlankDoubleClickInteractive()
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendBlankDoubleClickMsg(SRVLInputManager.mousePosition.Value);
        }

        #region

        /// <summary>
        /// Has an empty body, so the start of a drag sends nothing. Only DraggingInteractive
        /// reports movement.
        /// </summary>
        [AgentAttriInFunction()]
        public void BeginDragInteractive(ulong id, string objpath, Vector2 screenPos, Vector3 worldPos)
        {
        }
        /// <summary>
        /// Reports each drag step as a move message. It sends the id as a string, null in the
        /// second slot, the caller's eventType and only the world position.
        /// </summary>
        [AgentAttriInFunction()]
        public void DraggingInteractive(ulong id, Vector3 worldPos, string eventType)
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendMoveMsg(id.ToString(), null, eventType, worldPos);
        }
        /// <summary>
        /// Also empty, so the end of a drag produces no message of its own.
        /// </summary>
        [AgentAttriInFunction()]
        public void EndDragInteractive(ulong id, string objpath, Vector2 screenPos, Vector3 worldPos)
        {
        }
        #endregion

        /// <summary>
        /// 实验元素创建成功回调
        /// </summary>
        /// <param name="entityId">对象Id</param>
        /// <param name="guid">guid</param>
        [AgentAttriInFunction()]
        public void OnCreateSuccess(string entityId, string guid)
        {
            // Passes the entity id and guid to the UI unchanged. The reading, state and
            // user-operation methods below forward their values the same way, resolving the
            // message sender on each call.
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.OnCreateSuccess(entityId, guid);
        }

        [AgentAttriInFunction()]
        public void OnElementReadingChanged(string entityId, string reading)
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.OnReadingChanged(entityId, reading);
        }
        [AgentAttriInFunction()]
        public void OnElementStateChanged(string entityId, bool state)
        {
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.OnStateChanged(entityId, state);
        }


        [AgentAttriInFunction()]
        public void OnUserOperationChanged(string entityId, string guid, int type, string path, string actType, string flag)
        {
            // All six values go through as given; nothing here checks type, path, actType or flag.
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.OnUserOperationChanged(entityId, guid, type, path, actType, flag);
        }

        /// <summary>
        /// 监听获取所有可移动，可保存的实验对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetAllElementsData(LuaFunction callback)
        {

            // IVLabObjectData calls this delegate whenever it needs the element list. Each call
            // runs the Lua function again, so the result reflects Lua's state at that moment. The
            // Lua function takes no arguments and must return one JSON string as its first value.
            OnGetElementDatas getElementsFunc = () =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call();
                    // No result array, an empty one or an empty string all end up as string.Empty.
                    // A first result that is not a string makes the cast throw inside the
                    // delegate.
                    string resultJson = resultData?.Length > 0 ? (string)resultData[0] : string.Empty;
                    if (string.IsNullOrEmpty(resultJson))
                    {
                        // An empty answer becomes null rather than an empty JsonData, so the data
                        // service has to treat null as no data.
                        return null;
                    }
                    else
                    {
                        // Parsing happens on every call. For example, the text {"objs":[]} yields
                        // a JsonData object with one key objs holding an empty array, and
                        // malformed text makes LitJson throw out of the delegate.
                        JsonData resultJsonData = JsonMapper.ToObject(resultJson);
                        return resultJsonData;
                    }
                }
                return null;
            };
            // Registration only stores the delegate; Lua is not called until the data service asks
            // for elements.
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetAllElementsData(getElementsFunc);

        }

        /// <summary>
        /// 监听获取实验对象参数
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementParams(LuaFunction callback)
        {
            // Same flow as the element-list listener, except the element id is passed to Lua and
            // the JSON that comes back describes that element's parameters.
            OnGetElementParams getElementParamsFunc = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    string resultJson = resultData?.Length > 0 ? (string)resultData[0] : string.Empty;
                    if (string.IsNullOrEmpty(resultJson))
                    {
                        return null;
                    }
                    else
                    {
                        JsonData resultJsonData = JsonMapper.ToObject(resultJson);
                        return resultJsonData;
                    }
                }
                return null;
            };
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementParams(getElementParamsFunc);
        }
        /// <summary>
        /// 监听获取实验对象关联线
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetLeaps(LuaFunction callback)
        {
            // Lua receives the element id and must return a table of tables; each inner table
            // contributes one LineNodeData.
            OnGetLeaps GetLeapsFunc = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    LuaTable luaResult = resultData?.Length > 0 ? resultData[0] as LuaTable : null;
                    // A missing, non-table or empty first result is logged as an error and yields
                    // null, not an empty array.
                    if (luaResult == null || luaResult.Values == null || luaResult.Values.Count <= 0)
                    {
                        UnityEngine.Debug.LogError("OnGetLeaps error!");
                        return null;
                    }

                    List<LineNodeData> lineNodeDatas = new List<LineNodeData>();
                    // Items that are not tables are skipped, so the returned array can be shorter
                    // than the Lua table.
                    foreach (var item in luaResult.Values)
                    {
                        LuaTable luaTable = item as LuaTable;
                        if (luaTable != null)
                        {
                            LineNodeData lineNodeData = new LineNodeData();

                            // Keys are compared by their string form, so only id and path are read
                            // and every other key is ignored; a missing key leaves that field
                            // untouched. Values go through ToString, so a numeric id 3 becomes
                            // "3". Example: {{id="a",path="p"}, 5, {path="q"}} gives two entries,
                            // (a, p) and (default id, q).
                            var tableEnum = luaTable.GetEnumerator();
                            if (tableEnum != null)
                            {
                                while (tableEnum.MoveNext())
                                {
                                    var entry = tableEnum.Entry;
                                    if (entry.Key != null)
                                    {
                                        if (entry.Key.ToString().Equals("id"))
                                            lineNodeData.id = entry.Value?.ToString();
                                        else if (entry.Key.ToString().Equals("path"))
                                            lineNodeData.path = entry.Value?.ToString();
                                    }
                                }
                                lineNodeDatas.Add(lineNodeData);
                            }
                        }
                    }
                    // Entries keep the order in which the Lua table enumerates its values.
                    return lineNodeDatas.ToArray();
                }
                return null;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetLeaps(GetLeapsFunc);
        }

        /// <summary>
        /// 监听获取实验对象关联线
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetLinkLines(LuaFunction callback)
        {
            // Lua receives the id and returns a table of line ids, which LuaConvert.LuaTable2Array
            // turns into a string array. A missing or non-table first result is handed to it as
            // null.
            OnGetLinkLines getLinesFunc = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    LuaTable luaResult = resultData?.Length > 0 ? resultData[0] as LuaTable : null;
                    return LuaConvert.LuaTable2Array<string>(luaResult);
                }
                return null;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetLinkLines(getLinesFunc);
        }

        /// <summary>
        /// lua监听获取实验对象开关状态
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementState(LuaFunction callback)
        {
            // Lua receives the element id, and its first result must be a boolean. A null or empty
            // result array gives false, as does an unset callback. A non-boolean first value makes
            // the unboxing cast throw.
            OnGetElementBoolPara getElementState = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    if (resultData == null || resultData.Length == 0) return false;
                    bool result = (bool)resultData[0];
                    return result;
                }
                return false;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementState(getElementState);
        }

        /// <summary>
        /// lua监听获取实验对象是否锁定
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementIsLock(LuaFunction callback)
        {
            // Same shape and false fallbacks as the state getter, answering whether the element is
            // locked.
            OnGetElementBoolPara getElementIsLock = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    if (resultData == null || resultData.Length == 0) return false;
                    bool result = (bool)resultData[0];
                    return result;
                }
                return false;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementIsLock(getElementIsLock);
        }

        /// <summary>
        /// lua监听获取实验对象编号
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementSerialNumber(LuaFunction callback)
        {
            // String getters return string.Empty rather than null when Lua gives back no results
            // or the callback is unset. A first result that is not a string makes the cast throw.
            OnGetElementStringPara getElementSerialNumber = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    if (resultData == null || resultData.Length == 0) return string.Empty;
                    string result = (string)resultData[0];
                    return result;
                }
                return string.Empty;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementSerialNumber(getElementSerialNumber);
        }

        /// <summary>
        /// lua监听获取是否读数显示
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementShowReadingItem(LuaFunction callback)
        {
            // Boolean getter for whether the element's reading item is shown, with the same false
            // fallbacks.
            OnGetElementBoolPara getElementShowReadingItem = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    if (resultData == null || resultData.Length == 0) return false;
                    bool result = (bool)resultData[0];
                    return result;
                }
                return false;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementShowReadingItem(getElementShowReadingItem);
        }

        /// <summary>
        /// lua监听获取故障信息
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementBrokenReason(LuaFunction callback)
        {
            // Same string fallbacks as the serial-number getter, used for the element's broken
            // reason text.
            OnGetElementStringPara OnGetElementBrokenReason = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    if (resultData == null || resultData.Length == 0) return string.Empty;
                    string result = (string)resultData[0];
                    return result;
                }
                return string.Empty;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementBrokenReason(OnGetElementBrokenReason);
        }

        /// <summary>
        /// lua监听获取读数
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementReading(LuaFunction callback)
        {
            // Same string fallbacks again, used for the element's current reading.
            OnGetElementStringPara OnGetElementReading = (string id) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(id);
                    if (resultData == null || resultData.Length == 0) return string.Empty;
                    string result = (string)resultData[0];
                    return result;
                }
                return string.Empty;
            };

            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementReading(OnGetElementReading);
        }

        /// <summary>
        /// 监听实验对象操作
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnOperateElement(LuaFunction callback)
        {
            // The service hands over JsonData, which is serialized back to text with
            // JsonMapper.ToJson before reaching Lua, so the Lua side parses the JSON itself.
            // Whatever the Lua call returns is discarded.
            Action<JsonData> OnOperateElementAction = (JsonData jsonData) =>
            {
                if (callback != null)
                {
                    callback.Call(JsonMapper.ToJson(jsonData));
                }
                return;
            };
            // Registration happens once; each later operation on an element invokes the wrapper.
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnOperateElement(OnOperateElementAction);
        }

        /// <summary>
        /// 监听断开实验对象连线
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnBreakLineLink(LuaFunction callback)
        {
            // The event wrappers from here on forward their arguments to Lua in the same order and
            // ignore what Lua returns. A null callback makes them do nothing.
            Action<string> OnBreakLineLinkAction = (string entityId) =>
            {
                if (callback != null)
                {
                    callback.Call(entityId);
                }
                return;
            };
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnBreakLineLink(OnBreakLineLinkAction);
        }

        /// <summary>
        /// 监听断开实验对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnBreakLineNodeLink(LuaFunction callback)
        {
            Action<string, string> OnBreakLineNodeLinkAction = (string entityId, string nodeId) =>
            {
                if (callback != null)
                {
                    callback.Call(entityId, nodeId);
                }
                return;
            };
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnBreakLineNodeLink(OnBreakLineNodeLinkAction);
        }

        /// <summary>
        /// 监听断开实验对象关联点
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnBreakLeapLinkLineNode(LuaFunction callback)
        {
            Action<string, string> OnBreakLeapLinkLineNodeAction = (string postId, string entityId) =>
            {
                if (callback != null)
                {
                    callback.Call(postId, entityId);
                }
                return;
            };
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnBreakLeapLinkLineNode(OnBreakLeapLinkLineNodeAction);
        }

        /// <summary>
        /// 监听实验对象线路高亮
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnHighlightLine(LuaFunction callback)
        {
            // The id and the bool flag reach Lua as two separate arguments.
            Action<string, bool> OnHighlightLineAction = (string id, bool flag) =>
            {
                if (callback != null)
                {
                    callback.Call(id, flag);
                }
                return;
            };
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnHighlightLine(OnHighlightLineAction);
        }


        /// <summary>
        /// 释放对象聚焦状态
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnFixElement(LuaFunction callback)
        {
            Action<string> OnFixElementAction = (string entityId) =>
            {
                if (callback != null)
                {
                    callback.Call(entityId);
                }
                return;
            };

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnFixElement(OnFixElementAction);
        }
        /// <summary>
        /// 重置对象视角
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnResetCameraView(LuaFunction callback)
        {
            Action OnResetCamera = () =>
            {
                if (callback != null)
                {
                    callback.Call();
                }
                return;
            };

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnResetCameraView(OnResetCamera);
        }

        /// <summary>
        /// lua监听修改实验对象位置
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnLabObjPosUpdated(LuaFunction callback)
        {
            // The position array is passed to Lua as the array object itself; it is not converted
            // into a Lua table here.
            Action<string, float[]> OnLabObjPosUpdatedAction = (string entityId, float[] pos) =>
            {
                if (callback != null)
                {
                    callback.Call(entityId, pos);
                }
                return;
            };

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnLabObjPosUpdated(OnLabObjPosUpdatedAction);
        }

        /// <summary>
        /// lua监听双击实验对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerDoubleClickLabObj(LuaFunction callback)
        {
            Action<string> OnDoubleClickLabObjAction = (string entityId) =>
            {
                if (callback != null)
                {
                    callback.Call(entityId);
                }
                return;
            };

            // The wrapper is registered first and then remembered with its callback, because
            // RemoveListenerDoubleClickLabObj needs this exact delegate instance.
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerDoubleClickLabObj(OnDoubleClickLabObjAction);
            m_DoubleClickLabObjActions.Add(new KeyValuePair<LuaFunction, Action<string>>(callback, OnDoubleClickLabObjAction));
        }

        [AgentAttriInFunction()]
        public void RemoveListenerDoubleClickLabObj(LuaFunction callback)
        {
            // Find returns the first pair whose key equals callback. If none matches, it returns a
            // default pair whose Value is null, and that null is what gets passed to
            // RemoveListenerDoubleClickLabObj.
            var added = m_DoubleClickLabObjActions.Find(x => Equals(x.Key, callback));
            // Removing the default pair changes nothing in the list when there was no match.
            m_DoubleClickLabObjActions.Remove(added);
            Action<string> OnDoubleClickLabObjAction = added.Value;

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.RemoveListenerDoubleClickLabObj(OnDoubleClickLabObjAction);
        }

        /// <summary>
        /// lua监听点击实验对象锁定按钮
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnLockButtonClick(LuaFunction callback)
        {
            Action<string> OnLockButtonAction = (string entityId) =>
            {
                if (callback != null)
                {
                    callback.Call(entityId);
                }
                return;
            };

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnLockButtonClick(OnLockButtonAction);
            // Stored after registration so RemoveListenerOnLockButtonClick can hand the same
            // delegate back.
            m_LockButtonActions.Add(new KeyValuePair<LuaFunction, Action<string>>(callback, OnLockButtonAction));
        }
        [AgentAttriInFunction()]
        public void RemoveListenerOnLockButtonClick(LuaFunction callback)
        {
            // Same lookup as the double-click removal: the first matching pair, or a default pair
            // with a null Value when nothing matches.
            var added = m_LockButtonActions.Find(x => Equals(x.Key, callback));
            m_LockButtonActions.Remove(added);
            Action<string> OnLockButtonAction = added.Value;

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.RemoveListenerOnLockButtonClick(OnLockButtonAction);
        }

        /// <summary>
        /// lua监听UI交互
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnClickUI(LuaFunction callback)
        {
            // Lua is called with no arguments each time the UI reports an interaction.
            Action OnClickUIAction = () =>
            {
                if (callback != null)
                {
                    callback.Call();
                }
                return;
            };

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnClickUI(OnClickUIAction);
        }

        [AgentAttriInFunction()]
        public void AddListenerOnIsBestAgnleState(LuaFunction callback)
        {
            // From here on, the Lua function gets Owner.insTable as its first argument and the
            // entity id second. Lua functions written with a self parameter (colon syntax) fit
            // these hooks, while the earlier hooks pass no such table. A null or empty result
            // gives false.
            OnGetBool OnIsBestAgnleStateAction = (string entityId) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(Owner.insTable, entityId);
                    if (resultData == null || resultData.Length == 0) return false;
                    bool result = (bool)resultData[0];
                    return result;
                }
                return false;
            };

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnIsBestAgnleState(OnIsBestAgnleStateAction);
        }

        /// <summary>
        /// 设置摄像机看向的对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnSwitchBestViewTarget(LuaFunction callback)
        {
            // Passes Owner.insTable and the entity id; the return value is ignored.
            Action<string> OnSwitchBestViewTargetAction = (string entityId) =>
            {
                if (callback != null)
                {
                    callback.Call(Owner.insTable, entityId);
                }
                return;
            };

            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnSwitchBestViewTarget(OnSwitchBestViewTargetAction);
        }


        /// <summary>
        /// 添加监听显示和隐藏对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerShowOrHideLabObjects(LuaFunction callback)
        {
            // Passes Owner.insTable, the show flag and the id array as given.
            Action<bool, string[]> ShowOrHideLabObjectsAction = (bool isShow, string[] entityIds) =>
            {
                if (callback != null)
                {
                    callback.Call(Owner.insTable, isShow, entityIds);
                }
                return;
            };
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerShowOrHideLabObjects(ShowOrHideLabObjectsAction);
        }

        /// <summary>
        /// 添加监听查询是否支持观察摄像机
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetElementIsSupportObserveCamera(LuaFunction callback)
        {
            // Boolean getter with the instance table first, falling back to false on no result or
            // an unset callback.
            OnGetElementBoolPara getElementIsSupportObserveCameraAction = (string entityId) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(Owner.insTable, entityId);
                    if (resultData == null || resultData.Length == 0) return false;
                    bool result = (bool)resultData[0];
                    return result;
                }
                return false;
            };
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetElementIsSupportObserveCamera(getElementIsSupportObserveCameraAction);
        }

        /// <summary>
        /// 添加监听获取观察摄像机关联的对象路径
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetObserveCameraObjectPath(LuaFunction callback)
        {
            // String getter with the instance table first, falling back to string.Empty.
            OnGetElementStringPara GetObserveCameraObjectPathAction = (string entityId) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(Owner.insTable, entityId);
                    if (resultData == null || resultData.Length == 0) return string.Empty;
                    string result = (string)resultData[0];
                    return result;
                }
                return string.Empty;
            };
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetObserveCameraObjectPath(GetObserveCameraObjectPathAction);
        }

        /// <summary>
        /// 添加监听获取观察摄像机范围大小
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetObserveCameraSize(LuaFunction callback)
        {
            OnGetElementFloatPara GetObserveCameraSizeAction = (string entityId) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(Owner.insTable, entityId);
                    if (resultData == null || resultData.Length == 0) return 0;
                    float result = (float)Convert.ToDouble(resultData[0]);
                    return result;
                }
                return 0;
            };
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetObserveCameraSize(GetObserveCameraSizeAction);
        }

        /// <summary>
        /// 添加监听获取观察摄像机范围近点
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetObserveCameraNear(LuaFunction callback)
        {
            // Same conversion and 0 fallback as the size getter, for the near value.
            OnGetElementFloatPara GetObserveCameraNearAction = (string entityId) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(Owner.insTable, entityId);
                    if (resultData == null || resultData.Length == 0) return 0;
                    float result = (float)Convert.ToDouble(resultData[0]);
                    return result;
                }
                return 0;
            };
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetObserveCameraNear(GetObserveCameraNearAction);
        }

        /// <summary>
        /// 添加监听获取观察摄像机范围远点
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnGetObserveCameraFar(LuaFunction callback)
        {
            // Same conversion and 0 fallback again, for the far value.
            OnGetElementFloatPara GetObserveCameraFarAction = (string entityId) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(Owner.insTable, entityId);
                    if (resultData == null || resultData.Length == 0) return 0;
                    float result = (float)Convert.ToDouble(resultData[0]);
                    return result;
                }
                return 0;
            };
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnGetObserveCameraFar(GetObserveCameraFarAction);
        }

        /// <summary>
        /// 添加监听是否可观察变化
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnIsCanObserve(LuaFunction callback)
        {
            // Boolean getter with the instance table first. Its C# push counterpart is
            // OnElementIsCanObserveChange below.
            OnGetElementBoolPara IsCanObserveAction = (string entityId) =>
            {
                if (callback != null)
                {
                    var resultData = callback.Call(Owner.insTable, entityId);
                    if (resultData == null || resultData.Length == 0) return false;
                    bool result = (bool)resultData[0];
                    return result;
                }
                return false;
            };
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            vlabData.AddListenerOnIsCanObserve(IsCanObserveAction);
        }

        /// <summary>
        /// 是否可观察状态变化
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="isCanObserve"></param>
        [AgentAttriInFunction()]
        public void OnElementIsCanObserveChange(string entityId, bool isCanObserve)
        {
            // Pushes the new observe flag for the entity to the UI; AddListenerOnIsCanObserve is
            // the pull side for the same value.
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.OnIsCanObserveChange(entityId, isCanObserve);
        }

        /// <summary>
        /// 添加监听当前预览的对象状态
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnObserveTarget(LuaFunction callback)
        {
            Action<string> OnObserveTargetAction = (string entityId) =>
            {
                if (callback != null)
                {
                    callback.Call(Owner.insTable, entityId);
                }
                return;
            };
            var uiAction = DependencyInjection.Container.Resolve<IVLabUIAction>();
            uiAction.AddListenerOnObserveTarget(OnObserveTargetAction);
        }
        [AgentAttriInFunction()]
        public void OnElementObserveCameraChange(string entityId)
        {
            // Tells the UI that the entity's observe camera changed; only the id is sent.
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.OnObserveCameraChange(entityId);
        }

        /// <summary>
        /// lua监听创建实验对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnCreateLabObject(LuaFunction callback)
        {
            // When the lab object manager requests a new object, the scene entity manager builds
            // it by lab guid. The guid of the created object, not the incoming one, is returned to
            // the manager. Lua is told only when jsonData is present; it receives the created
            // guid, the type as a decimal string (3 becomes "3") and the data serialized to JSON.
            VLabObjectMgr.OnCreateLabObject OnCreateLabObjectAction = (string guid, string id, int type, JsonData jsonData) =>
            {
                if (callback != null)
                {
                    var sceneEntityMgr = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
                    if (sceneEntityMgr != null)
                    {
                        // createdGo is used without a null check, so CreateByLabGuid must return
                        // an object for these arguments.
                        var createdGo = sceneEntityMgr.CreateByLabGuid(guid,id, type, jsonData);
                        if (jsonData != null)
                        {
                            callback.Call(createdGo.GetGuid(), type.ToString(), jsonData.ToJson());
                        }
                        return createdGo.GetGuid();
                    }
                }
                // Without a callback nothing is created and the empty string is returned, so
                // registering a null callback turns off creation through this path.
                return "";
            };
            var vlab = DependencyInjection.Container.Resolve<VLabObjectMgr.IVLabObject>();
            vlab.AddListenerOnCreateLabObject(OnCreateLabObjectAction);
        }

        /// <summary>
        /// 监听创建实验对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnCreateLuaElementsByType(LuaFunction callback)
        {
            // Works like AddListenerOnCreateLabObject, except the entity is built with
            // CreateByAgentType. The lab object manager is resolved once here, before the delegate
            // exists, while the scene entity manager is resolved on each call.
            var vlab = DependencyInjection.Container.Resolve<VLabObjectMgr.IVLabObject>();
            VLabObjectMgr.OnCreateLabObjectByType OnCreateLabObjectByTypeAction = (string guid, string id, int type, JsonData jsonData) =>
            {
                if (callback != null)
                {
                    var sceneEntityMgr = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
                    if (sceneEntityMgr != null)
                    {
                        var createdGo = sceneEntityMgr.CreateByAgentType(guid, id, type, jsonData);
                        if (jsonData != null)
                        {
                            callback.Call(createdGo.GetGuid(), type.ToString(), jsonData.ToJson());
                        }
                        return createdGo.GetGuid();
                    }
                }
                return "";
            };
            vlab.AddListenerOnCreateLabObjecByType(OnCreateLabObjectByTypeAction);
        }

        /// <summary>
        /// lua监听销毁实验对象
        /// </summary>
        /// <param name="callback"></param>
        [AgentAttriInFunction()]
        public void AddListenerOnDestroyLabObject(LuaFunction callback)
        {
            // Lua decides which ids are destroyed. It receives the requested ids and 0, and
            // returns a table of ids that is converted to a string array and given to
            // DestroryLabObject. With no callback, labelIds stays null and that null is passed on.
            VLabObjectMgr.OnDestroyLabObject OnDestroyLabObjectAction = (string[] ids) =>
            {
                var sceneEntityMgr = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
                if (sceneEntityMgr != null)
                {
                    string[] labelIds = null;
                    if (callback != null)
                    {
                        var resultData = callback.Call(ids, 0);
                        LuaTable luaResult = resultData?.Length > 0 ? resultData[0] as LuaTable : null;
                        labelIds = LuaConvert.LuaTable2Array<string>(luaResult);
                    }
                    return sceneEntityMgr.DestroryLabObject(labelIds);
                }
                return null;
            };

            var vlab = DependencyInjection.Container.Resolve<VLabObjectMgr.IVLabObject>();
            vlab.AddListenerOnDestroyLabObject(OnDestroyLabObjectAction);
        }

        [AgentAttriInFunction()]
        public void AddListenerOnDestroyAllLabObject(LuaFunction callback)
        {
            // The Lua callback runs before the scene entity manager clears the objects. An unset
            // callback skips only that notification, not the clearing.
            VLabObjectMgr.OnDestroyAllLabObject OnDestroyAllLabObjectAction = () =>
            {
                var sceneEntityMgr = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
                if (sceneEntityMgr != null)
                {
                    callback?.Call();
                    return sceneEntityMgr.DestroryAllLabObject();
                }
                return null;
            };

            var vlab = DependencyInjection.Container.Resolve<VLabObjectMgr.IVLabObject>();
            vlab.AddListenerOnDestroyAllLabObject(OnDestroyAllLabObjectAction);
        }
        /// <summary>
        /// 销毁实验对象
        /// </summary>
        /// <param name="ids"></param>
        [AgentAttriInFunction()]
        public void DestroryLabObject(LuaTable ids)
        {
            // A null table is logged and ignored. Otherwise the ids are destroyed through the
            // loader first, and only then is the UI sent the same array as deleted ids.
            if (ids == null)
            {
                UnityEngine.Debug.Log("DestroryLabObject data error");
                return;
            }
            string[] labelIds = LuaConvert.LuaTable2Array<string>(ids);
            var labobj = DependencyInjection.Container.Resolve<IVLabObjectLoader>();
            labobj.DestroryLabObject(labelIds);

            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendDeleteLabObj(labelIds);
        }

        /// <summary>
        /// 实验元素参数改变
        /// </summary>
        /// <param name="id"></param>
        [AgentAttriInFunction()]
        public void OnElementParamsUpdate(object id)
        {
            // The id arrives from Lua as an object and is turned into text, so a number 7 becomes
            // "7". ToString runs before the check, so id must not be null, and only an empty text
            // is rejected.
            string entityId = id.ToString();
            if (String.IsNullOrEmpty(entityId))
            {
                UnityEngine.Debug.Log("OnElementParamsUpdate data error");
                return;
            }
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendElementParamsUpdate(entityId);
        }

        /// <summary>
        /// 浮动按钮窗口位置改变
        /// </summary>
        /// <param name="entityId"></param>
        [AgentAttriInFunction()]
        public void OnFixWndPosUpdate(object entityId)
        {
            // Same rule as OnElementParamsUpdate: a non-null id whose text form is empty is logged
            // and ignored.
            string id = entityId.ToString();
            if (String.IsNullOrEmpty(id))
            {
                UnityEngine.Debug.Log("OnFixWndPosUpdate data error");
                return;
            }
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendFixWndPosUpdate(id);
        }

        /// <summary>
        /// 相机是否可以操作视角状态改变
        /// </summary>
        /// <param name="state"></param>
        [AgentAttriInFunction()]
        public void OnCameraViewStateChagne(object state, string entityId)
        {
            // state must be a boxed bool. The empty-text check catches only a value whose string
            // form is empty, and the unboxing cast that follows throws for anything else, such as
            // a Lua number or the string "true".
            if (String.IsNullOrEmpty(state.ToString()))
            {
                UnityEngine.Debug.Log("OnCameraViewStateChagne data error");
                return;
            }
            bool stateFlag = (bool)state;
            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendCameraViewStateMsg(stateFlag, entityId);
        }

        /// <summary>
        /// 重置读数面板位置
        /// </summary>
        [AgentAttriInFunction()]
        public void OnReadingItemPosReset(string entityId)
        {
            // entityId is already a string, so ToString returns it as is; an empty id is logged
            // and nothing is sent.
            if (String.IsNullOrEmpty(entityId.ToString()))
            {
                UnityEngine.Debug.Log("OnReadingItemPosReset data error");
                return;
            }

            var uimsg = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            uimsg.SendReadingItemPosResetMsg(entityId);
        }

        /// <summary>
        /// 读取实验物体目录下的json文件
        /// </summary>
        /// <param name="path"> 相对于《sceneId》目录的相对路径</param>
        /// <returns></returns>
        //lua层接口
        [AgentAttriInFunction()]
        public string ReadJson(string path)
        {
            // path is joined to LuaAgentSystem.LabObjPackagePath with a forward slash. For
            // example, base "Labs/S1" and path "cfg/a.json" give "Labs/S1/cfg/a.json".
            string fullPath = LuaAgentSystem.LabObjPackagePath + "/" + path;
            if (!File.Exists(fullPath))
            {
                // A missing file is logged and returns string.Empty, the same value as a read
                // failure, so Lua cannot tell the two apart.
                UnityEngine.Debug.LogError("Read json error!Path:" + fullPath);
                return string.Empty;
            }

            try
            {
                // The file is parsed into JsonData and serialized again, so Lua gets re-serialized
                // JSON text rather than the file's raw characters. Any exception while reading or
                // parsing is logged and turned into string.Empty.
                string json = JsonData.ReadFromFile(fullPath).ToJson();
                return json;
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
                return string.Empty;
            }
        }
    }
}
