// Stand-in for the lab's data manager (RalvoRo.VLabDataManager): keeps what the lab scripts hand it where the UI side can call it.
using System;
using ASEVLabGameMgr;
using LitJson;

namespace RalvoRo.VLabDataManager
{
    public delegate JsonData OnGetElementDatas();
    public delegate JsonData OnGetElementParams(string id);
    public delegate LineNodeData[] OnGetLeaps(string id);
    public delegate string[] OnGetLinkLines(string id);
    public delegate bool OnGetElementBoolPara(string id);
    public delegate string OnGetElementStringPara(string id);
    public delegate float OnGetElementFloatPara(string id);
    public delegate bool OnGetBool(string id);

    public class LineNodeData
    {
        public string id;
        public string path;
    }

    public interface IVLabObjectData
    {
        void AddListenerOnGetAllElementsData(OnGetElementDatas listener);
        void AddListenerOnGetElementParams(OnGetElementParams listener);
        void AddListenerOnGetLeaps(OnGetLeaps listener);
        void AddListenerOnGetLinkLines(OnGetLinkLines listener);
        void AddListenerOnGetElementState(OnGetElementBoolPara listener);
        void AddListenerOnGetElementIsLock(OnGetElementBoolPara listener);
        void AddListenerOnGetElementSerialNumber(OnGetElementStringPara listener);
        void AddListenerOnGetElementShowReadingItem(OnGetElementBoolPara listener);
        void AddListenerOnGetElementBrokenReason(OnGetElementStringPara listener);
        void AddListenerOnGetElementReading(OnGetElementStringPara listener);
        void AddListenerOnGetElementIsSupportObserveCamera(OnGetElementBoolPara listener);
        void AddListenerOnGetObserveCameraObjectPath(OnGetElementStringPara listener);
        void AddListenerOnGetObserveCameraSize(OnGetElementFloatPara listener);
        void AddListenerOnGetObserveCameraNear(OnGetElementFloatPara listener);
        void AddListenerOnGetObserveCameraFar(OnGetElementFloatPara listener);
        void AddListenerOnIsCanObserve(OnGetElementBoolPara listener);
        JsonData GetElementParams(string id);
    }

    /// <summary>Each answer the UI asks for; the last listener added gives it.</summary>
    [Register(Singleton = true)]
    public class VLabObjectData : IVLabObjectData
    {
        private OnGetElementParams getElementParams;
        public OnGetElementDatas GetAllElementsData;
        public OnGetLeaps GetLeaps;
        public OnGetLinkLines GetLinkLines;
        public OnGetElementBoolPara GetElementState;
        public OnGetElementBoolPara GetElementIsLock;
        public OnGetElementStringPara GetElementSerialNumber;
        public OnGetElementBoolPara GetElementShowReadingItem;
        public OnGetElementStringPara GetElementBrokenReason;
        public OnGetElementStringPara GetElementReading;
        public OnGetElementBoolPara GetElementIsSupportObserveCamera;
        public OnGetElementStringPara GetObserveCameraObjectPath;
        public OnGetElementFloatPara GetObserveCameraSize;
        public OnGetElementFloatPara GetObserveCameraNear;
        public OnGetElementFloatPara GetObserveCameraFar;
        public OnGetElementBoolPara IsCanObserve;

        public void AddListenerOnGetAllElementsData(OnGetElementDatas listener) { GetAllElementsData += listener; }
        public void AddListenerOnGetElementParams(OnGetElementParams listener) { getElementParams += listener; }
        public void AddListenerOnGetLeaps(OnGetLeaps listener) { GetLeaps += listener; }
        public void AddListenerOnGetLinkLines(OnGetLinkLines listener) { GetLinkLines += listener; }
        public void AddListenerOnGetElementState(OnGetElementBoolPara listener) { GetElementState += listener; }
        public void AddListenerOnGetElementIsLock(OnGetElementBoolPara listener) { GetElementIsLock += listener; }
        public void AddListenerOnGetElementSerialNumber(OnGetElementStringPara listener) { GetElementSerialNumber += listener; }
        public void AddListenerOnGetElementShowReadingItem(OnGetElementBoolPara listener) { GetElementShowReadingItem += listener; }
        public void AddListenerOnGetElementBrokenReason(OnGetElementStringPara listener) { GetElementBrokenReason += listener; }
        public void AddListenerOnGetElementReading(OnGetElementStringPara listener) { GetElementReading += listener; }
        public void AddListenerOnGetElementIsSupportObserveCamera(OnGetElementBoolPara listener) { GetElementIsSupportObserveCamera += listener; }
        public void AddListenerOnGetObserveCameraObjectPath(OnGetElementStringPara listener) { GetObserveCameraObjectPath += listener; }
        public void AddListenerOnGetObserveCameraSize(OnGetElementFloatPara listener) { GetObserveCameraSize += listener; }
        public void AddListenerOnGetObserveCameraNear(OnGetElementFloatPara listener) { GetObserveCameraNear += listener; }
        public void AddListenerOnGetObserveCameraFar(OnGetElementFloatPara listener) { GetObserveCameraFar += listener; }
        public void AddListenerOnIsCanObserve(OnGetElementBoolPara listener) { IsCanObserve += listener; }

        public JsonData GetElementParams(string id)
        {
            return getElementParams?.Invoke(id);
        }
    }

    public interface IVLabUIAction
    {
        void AddListenerOnOperateElement(Action<JsonData> listener);
        void AddListenerOnBreakLineLink(Action<string> listener);
        void AddListenerOnBreakLineNodeLink(Action<string, string> listener);
        void AddListenerOnBreakLeapLinkLineNode(Action<string, string> listener);
        void AddListenerOnHighlightLine(Action<string, bool> listener);
        void AddListenerOnFixElement(Action<string> listener);
        void AddListenerOnResetCameraView(Action listener);
        void AddListenerOnLabObjPosUpdated(Action<string, float[]> listener);
        void AddListenerDoubleClickLabObj(Action<string> listener);
        void RemoveListenerDoubleClickLabObj(Action<string> listener);
        void AddListenerOnLockButtonClick(Action<string> listener);
        void RemoveListenerOnLockButtonClick(Action<string> listener);
        void AddListenerOnClickUI(Action listener);
        void AddListenerOnIsBestAgnleState(OnGetBool listener);
        void AddListenerOnSwitchBestViewTarget(Action<string> listener);
        void AddListenerShowOrHideLabObjects(Action<bool, string[]> listener);
        void AddListenerOnObserveTarget(Action<string> listener);
    }

    /// <summary>Each action of the UI, raised by calling the field.</summary>
    [Register(Singleton = true)]
    public class VLabUIAction : IVLabUIAction
    {
        public Action<JsonData> OperateElement;
        public Action<string> BreakLineLink;
        public Action<string, string> BreakLineNodeLink;
        public Action<string, string> BreakLeapLinkLineNode;
        public Action<string, bool> HighlightLine;
        public Action<string> FixElement;
        public Action ResetCameraView;
        public Action<string, float[]> LabObjPosUpdated;
        public Action<string> DoubleClickLabObj;
        public Action<string> LockButtonClick;
        public Action ClickUI;
        public OnGetBool IsBestAgnleState;
        public Action<string> SwitchBestViewTarget;
        public Action<bool, string[]> ShowOrHideLabObjects;
        public Action<string> ObserveTarget;

        public void AddListenerOnOperateElement(Action<JsonData> listener) { OperateElement += listener; }
        public void AddListenerOnBreakLineLink(Action<string> listener) { BreakLineLink += listener; }
        public void AddListenerOnBreakLineNodeLink(Action<string, string> listener) { BreakLineNodeLink += listener; }
        public void AddListenerOnBreakLeapLinkLineNode(Action<string, string> listener) { BreakLeapLinkLineNode += listener; }
        public void AddListenerOnHighlightLine(Action<string, bool> listener) { HighlightLine += listener; }
        public void AddListenerOnFixElement(Action<string> listener) { FixElement += listener; }
        public void AddListenerOnResetCameraView(Action listener) { ResetCameraView += listener; }
        public void AddListenerOnLabObjPosUpdated(Action<string, float[]> listener) { LabObjPosUpdated += listener; }
        public void AddListenerDoubleClickLabObj(Action<string> listener) { DoubleClickLabObj += listener; }
        public void RemoveListenerDoubleClickLabObj(Action<string> listener) { DoubleClickLabObj -= listener; }
        public void AddListenerOnLockButtonClick(Action<string> listener) { LockButtonClick += listener; }
        public void RemoveListenerOnLockButtonClick(Action<string> listener) { LockButtonClick -= listener; }
        public void AddListenerOnClickUI(Action listener) { ClickUI += listener; }
        public void AddListenerOnIsBestAgnleState(OnGetBool listener) { IsBestAgnleState += listener; }
        public void AddListenerOnSwitchBestViewTarget(Action<string> listener) { SwitchBestViewTarget += listener; }
        public void AddListenerShowOrHideLabObjects(Action<bool, string[]> listener) { ShowOrHideLabObjects += listener; }
        public void AddListenerOnObserveTarget(Action<string> listener) { ObserveTarget += listener; }
    }

    public interface IVLabObjectLoader
    {
        string[] DestroryLabObject(string[] ids);
    }

    /// <summary>The UI's requests to create and destroy lab objects, raised by calling the field; DestroryLabObject calls the destroy listeners.</summary>
    [Register(Singleton = true)]
    public class VLabObjectMgr : VLabObjectMgr.IVLabObject, IVLabObjectLoader
    {
        public delegate string OnCreateLabObject(string guid, string id, int type, JsonData jsonData);
        public delegate string OnCreateLabObjectByType(string guid, string id, int type, JsonData jsonData);
        public delegate string[] OnDestroyLabObject(string[] ids);
        public delegate string[] OnDestroyAllLabObject();

        public interface IVLabObject
        {
            void AddListenerOnCreateLabObject(OnCreateLabObject listener);
            void AddListenerOnCreateLabObjecByType(OnCreateLabObjectByType listener);
            void AddListenerOnDestroyLabObject(OnDestroyLabObject listener);
            void AddListenerOnDestroyAllLabObject(OnDestroyAllLabObject listener);
        }

        public OnCreateLabObject CreateLabObject;
        public OnCreateLabObjectByType CreateLabObjectByType;
        public OnDestroyLabObject DestroyLabObject;
        public OnDestroyAllLabObject DestroyAllLabObject;

        public void AddListenerOnCreateLabObject(OnCreateLabObject listener) { CreateLabObject += listener; }
        public void AddListenerOnCreateLabObjecByType(OnCreateLabObjectByType listener) { CreateLabObjectByType += listener; }
        public void AddListenerOnDestroyLabObject(OnDestroyLabObject listener) { DestroyLabObject += listener; }
        public void AddListenerOnDestroyAllLabObject(OnDestroyAllLabObject listener) { DestroyAllLabObject += listener; }

        public string[] DestroryLabObject(string[] ids)
        {
            return DestroyLabObject?.Invoke(ids);
        }
    }
}
