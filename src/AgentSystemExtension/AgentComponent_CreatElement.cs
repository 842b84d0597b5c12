/*
 * Three agent components let Lua scripts build lab scenes and read or change global settings, and
 * each class gets its backing service from DependencyInjection.Container.
 * AgentComponent_CreatElement asks IVLabSceneEntityMgr to create a lab object, places the new
 * GameObject relative to an entity found by GUID, and reports back through a LuaFunction with
 * Owner.insTable, a guid, the type number as a string and JSON data. AgentComponent_SceneLabMgr
 * forwards lab loading and Lua listeners to a cached ILabLoader, wrapping each LuaFunction in a
 * .NET delegate. AgentComponent_GlobalSetting passes its properties through to
 * IGlobalSettingAction and registers Lua callbacks for their change events.
 */
using System;

using UnityEngine;
using Autofac;
using NLua;
using AgentSystem;
using SRVLAdapterVLab;
using AgentAttributeInCSharp;
using ASEInteractive;
using ASEVLabGameMgr;


namespace AgentSystemExtension
{
    /// <summary>
    /// Creates lab objects on request from Lua and positions them next to or inside an existing
    /// entity.
    /// </summary>
    public class AgentComponent_CreatElement : AgentComponentBase
    {
        /// <summary>
        /// Creates an object of type labObjType under a new GUID, then attaches it to the transform
        /// found at path under the parent entity.
        /// </summary>
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void OnCreateElementAction(string parentGuid,/*Guid*/ int labObjType,/*int type*/ string path, LuaFunction callback)
        {
            // The manager is resolved on every call; if it is null the method logs and returns, so
            // nothing is created and the Lua callback never runs.
            IVLabSceneEntityMgr _mgr = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
            if (_mgr == null)
            {
                Debug.Log("OnCreateElementAction no EntityMgr");
                return;
            }

            // Each call gets a fresh GUID string in the default hyphenated form, so repeated calls
            // never reuse an identifier.
            string _guid = Guid.NewGuid().ToString();
            // The Lua callback runs whenever the manager invokes this lambda, not necessarily
            // before this method returns. Lua receives guid1 as supplied by the manager, and the
            // type as decimal text, so 3 becomes "3".
            GameObject _go = _mgr.CreateByEnumType(_guid, labObjType, (string guid1, string jsonData)=> {
                callback.Call(Owner.insTable, guid1, labObjType.ToString(), jsonData);
            });

            GameObject _parentObj = _mgr.GetByGuid(parentGuid);

            // SetParent keeps the world pose by default, so the next line resets localPosition to
            // put the object at the found child's origin.
            _go.transform.SetParent(_parentObj.transform.FindChild(path));
            _go.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Creates an object and makes it a sibling of the parent entity by sharing that entity's
        /// parent transform. It then moves the object to the world origin and gives it the entity's
        /// scale.
        /// </summary>
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void OnCreateElementOnLab(string parentGuid, /*Guid*/ int labObjType, LuaFunction callback)
        {
            IVLabSceneEntityMgr _mgr = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
            if (_mgr == null)
            {
                Debug.Log("OnCreateElementOnLab no EntityMgr");
                return;
            }
            string _guid = Guid.NewGuid().ToString();
            GameObject _go = _mgr.CreateByEnumType(_guid, labObjType, (string guid1, string jsonData) => {
                callback.Call(Owner.insTable, guid1, labObjType.ToString(), jsonData);
            });

            GameObject _parentObj = _mgr.GetByGuid(parentGuid);

            // UnityEngine.Object converts to false when the lookup returns null or a destroyed
            // object, and then the new object keeps whatever placement the manager gave it.
            if (_parentObj)
            {
                _go.transform.SetParent(_parentObj.transform.parent);
                // Position is assigned in world space after parenting, so the object lands at the
                // world origin whatever offset the shared parent has.
                _go.transform.position = Vector3.zero;
                // Both transforms now have the same parent, so copying localScale gives them equal
                // world scale.
                _go.transform.localScale = _parentObj.transform.localScale;
            }
        }

        /// <summary>
        /// Creates a slave object tied to masterId using the groupConf string. All placement
        /// happens inside the manager's completion callback, using the GameObject that the callback
        /// supplies.
        /// </summary>
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void OnCreateSlaveObjectOnLab(string masterId, /*Guid*/ int labObjType, string groupConf, LuaFunction callback)
        {
            IVLabSceneEntityMgr vlgoMgr = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
            if (vlgoMgr == null)
            {
                Debug.LogWarningFormat("[CreateElement] OnCreateSlaveObjectOnLab vlgoMgr is null.");
            }

            vlgoMgr.CreateSlaveObject(masterId, labObjType, groupConf, (string guid, GameObject go, string jsonData) =>
            {

                // The master is looked up when the callback fires, not when the request is made.
                GameObject parentGo = vlgoMgr.GetByGuid(masterId);
                if (parentGo)
                {
                    go.transform.SetParent(parentGo.transform.parent);
                }
                // This runs whether or not the master was found, so the object is at the world
                // origin in both cases.
                go.transform.position = Vector3.zero;
                if (parentGo)
                {
                    go.transform.localScale = parentGo.transform.localScale;
                }

                // Lua is notified only after the object has been parented, positioned and scaled.
                callback.Call(Owner.insTable, guid, labObjType.ToString(), jsonData);

            });
        }

    }
    /// <summary>
    /// Exposes lab loading and lab lifecycle listeners from ILabLoader to Lua.
    /// </summary>
    public class AgentComponent_SceneLabMgr : AgentComponentBase
    {

        /// <summary>
        /// Cached loader; it stays null until the SceneMgr getter first resolves one.
        /// </summary>
        private ILabLoader m_SceneMgr;//current scenemgr
        /// <summary>
        /// Resolves lazily on first access. A null result is not cached, so each later access tries
        /// again.
        /// </summary>
        private ILabLoader SceneMgr
        {
            get
            {
                if (m_SceneMgr == null)
                {
                    m_SceneMgr = DependencyInjection.Container.Resolve<ILabLoader>();
                }
                return m_SceneMgr;
            }
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public bool BindAction(string entityID)
        {
            return true;
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void InitScenceModelByPath(string path)
        {
            // The path is joined to the streaming assets folder with "/", e.g. "labs/a" becomes
            // "<streamingAssetsPath>/labs/a".
            string dirPath = Application.streamingAssetsPath + "/" + path;

            // A null or empty path sends an empty string to the loader instead of the bare
            // streaming assets folder.
            if (string.IsNullOrEmpty(path))
            {
                dirPath = string.Empty;
            }

            if (SceneMgr == null)
            {
                Debug.Log("InitScenceModelByPath no sceneMgr");
                return;
            }

            SceneMgr.LoadLabByPath(dirPath);

        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListnerOnLabCreated(LuaFunction callback)
        {
            // The Lua function is called with the three strings only; unlike the creation
            // callbacks, no insTable is passed first.
            Action<string, string, string> action = new Action<string, string, string>((x, y, z) =>
            {
                callback.Call(x, y, z);
            });

            if (SceneMgr == null)
            {
                Debug.Log("AddListnerOnLabCreated no sceneMgr");
                return;
            }
            // The listener is registered only when a loader exists; otherwise the callback is
            // dropped after logging.
            SceneMgr.AddListnerOnLabElementCreated(action);
        }



        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListnerOnLabAndSlaveCreated(LuaFunction callback)
        {
            // The fourth argument is a delegate from the loader, handed to Lua unchanged so the
            // script can invoke it.
            Action<string, string, string, Action<string>> action = new Action<string, string, string, Action<string>>((x, y, z, slaveCall) =>
            {
                callback.Call(x, y, z, slaveCall);
            });

            if (SceneMgr == null)
            {
                Debug.Log("AddListnerOnLabCreated no sceneMgr");
                return;
            }
            // The delegate's four-parameter type decides which AddListnerOnLabElementCreated
            // overload C# picks here.
            SceneMgr.AddListnerOnLabElementCreated(action);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListnerOnLabSaved(LuaFunction callback)
        {
            // The first value Lua returns becomes the element's JSON. The cast throws
            // InvalidCastException if that value is not a string, for example a Lua number.
            Func<string, string> func = new Func<string, string>((x) =>
            {
                return (string)callback.Call(x)[0];
            });

            if (SceneMgr == null)
            {
                Debug.Log("AddListnerOnLabSaved no sceneMgr");
                return;
            }
            SceneMgr.AddListnerOnGetElementJsonDataByID(func);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListnerOnLoadAllElement(LuaFunction callback)
        {
            // The callback takes no arguments and fires when the loader reports that all elements
            // have finished loading.
            Action action = new Action(() =>
            {
                callback.Call();
            });

            if (SceneMgr == null)
            {
                Debug.Log("AddListnerOnLoadAllElement no sceneMgr");
                return;
            }
            SceneMgr.AddListnerOnFinishLoadElement(action);
        }

    }
    /// <summary>
    /// Each replicated property reads and writes IGlobalSettingAction directly and keeps no value
    /// of its own.
    /// </summary>
    public class AgentComponent_GlobalSetting : AgentComponentBase {
        private IGlobalSettingAction _action;
        /// <summary>
        /// Resolved on first use and cached for later calls.
        /// </summary>
        private IGlobalSettingAction action {
            get {
                if(_action == null ){
                    _action = DependencyInjection.Container.Resolve<IGlobalSettingAction>();
                }
                return _action;
            }
        }

        #region 音乐开启
        /// <summary>
        /// Setting this property changes the flag in the shared settings service, not a value held
        /// by this component.
        /// </summary>
        [AgentAttriInProperty(isreplicate = true)]
        public bool IsAudioOn {
            get {
                return action.IsAudioOn;
            }
            set {
                action.IsAudioOn = value;
            }
        }

        [AgentAttriInFunction (LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListenerOnAudioSetting(LuaFunction callback) {
            // The null check runs on every change, so registering a null LuaFunction adds a
            // listener that does nothing. Lua receives Owner.insTable and the new flag.
            UnityEngine.Events.UnityAction<bool> changed =new UnityEngine.Events.UnityAction<bool>((isOn)=>{
                if (callback != null) {
                    callback.Call(Owner.insTable, isOn);
                }
            });

            // The wrapped UnityAction is handed to the settings service, and Lua is called
            // whenever the service raises the audio change.
            action.AddListenerOnAudioSetting(changed);
        }

        #endregion
        #region 朗读开启
        [AgentAttriInProperty(isreplicate = true)]
        public bool IsReadingOn {
            get {
                return action.IsReadingOn;
            }
            set {
                action.IsReadingOn = value;
            }
        }

        [AgentAttriInFunction (LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListenerOnReadingSetting(LuaFunction callback) {
            // Same wrapping as the audio listener: insTable first, then the new reading flag.
            UnityEngine.Events.UnityAction<bool> changed =new UnityEngine.Events.UnityAction<bool>((isOn)=>{
                if (callback != null) {
                    callback.Call(Owner.insTable, isOn);
                }
            });

            action.AddListenerOnReadingSetting(changed);
        }

        #endregion

        #region 数字化操作
        [AgentAttriInProperty(isreplicate = true)]
        public bool IsNumberOn {
            get {
                return action.IsNumberOn;
            }
            set {
                action.IsNumberOn = value;
            }
        }

        [AgentAttriInFunction (LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListenerOnNumberSetting(LuaFunction callback) {
            // Lua gets insTable and the new value of the number setting each time it changes.
            UnityEngine.Events.UnityAction<bool> changed =new UnityEngine.Events.UnityAction<bool>((isOn)=>{
                if (callback != null) {
                    callback.Call(Owner.insTable, isOn);
                }
            });

            action.AddListenerOnNumberSetting(changed);
        }

        #endregion

        #region 启用反馈
        [AgentAttriInProperty(isreplicate = true)]
        public bool IsDamagedOn {
            get {
                return action.IsDamagedOn;
            }
            set {
                action.IsDamagedOn = value;
            }
        }

        [AgentAttriInFunction (LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListenerOnDamageSetting(LuaFunction callback) {
            // Registered with AddListenerOnDamagedSetting, and forwards insTable and the flag for
            // IsDamagedOn changes.
            UnityEngine.Events.UnityAction<bool> changed =new UnityEngine.Events.UnityAction<bool>((isOn)=>{
                if (callback != null) {
                    callback.Call(Owner.insTable, isOn);
                }
            });

            action.AddListenerOnDamagedSetting(changed);
        }

        #endregion 

        #region 场景比例设置

        [AgentAttriInProperty(isreplicate = true)]
        public float GlobalScale {
            get {
                return action.GlobalScale;
            }
            set {
                action.GlobalScale = value;
            }
        }

        [AgentAttriInFunction (LuaAccess = LUAACCESSTYPE.FULLACCESS, FuncNetPro = FUNCNETPRO.SERVERCLIENT)]
        public void AddListenerOnScaleSetting(LuaFunction callback) {
            // Same pattern with a float, so Lua receives the new global scale as a number.
            UnityEngine.Events.UnityAction<float> changed =new UnityEngine.Events.UnityAction<float>((scale)=>{
                if (callback != null) {
                    callback.Call(Owner.insTable, scale);
                }
            });

            action.AddListenerOnScaleSetting(changed);
        }
        #endregion

        #region 桌面
        /// <summary>
        /// Read-only; the height can only be changed through the settings service.
        /// </summary>
        [AgentAttriInProperty(isreplicate = true)]
        public float TableHeight {
            get {
                return action.TableHeight;
            }
        }

        #endregion
            
        #region 等效电路线

        /// <summary>
        /// Line radius is read and written straight through the service, like the other settings.
        /// </summary>
        [AgentAttriInProperty(isreplicate = true)]
        public float EleLineRaidus {
            get {
                return action.EleLineRaidus;
            }
            set {
                action.EleLineRaidus = value;
            }
        }
        #endregion

        #region 常量
        /// <summary>
        /// Reads a static value from LuaAgentSystem, so this property does not resolve the settings
        /// service.
        /// </summary>
        [AgentAttriInProperty(isreplicate = true)]
        public string LabObjPackageCommonLuaPath{
            get{ 
                return LuaAgentSystem.LabObjPackageCommonLuaPath;
            }
        }

        /// <summary>
        /// Read-only integer taken from the service's AppType.
        /// </summary>
        [AgentAttriInProperty(isreplicate = true)]
        public int ApplicationType {
            get {
                return action.AppType;
            }
        }

        /// <summary>
        /// Read-only integer taken from the service's AppStandaloneType.
        /// </summary>
        [AgentAttriInProperty(isreplicate = true)]
        public int StandaloneType {
            get {
                return action.AppStandaloneType;
            }
        }
        #endregion
    }


}
