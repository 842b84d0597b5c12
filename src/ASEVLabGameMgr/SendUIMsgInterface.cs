using LitJson;
using UnityEngine;
using UnityEngine.Events;

namespace ASEVLabGameMgr
{
    /// <summary>
    /// 发送消息给Excel
    /// </summary>
    public interface ISendUIMsgAction
    {
        /// <summary>
        /// 获取元素属性
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        JsonData GetElementParams(string id);
        /// <summary>
        /// 主线：左击
        /// </summary>
        /// <param name="id"></param>
        void SendLeftClickMsg(string id, Vector2 screenPos, Vector3 worldPos);
        /// <summary>
        /// 主线：右击
        /// </summary>
        /// <param name="id"></param>
        void SendRightClickMsg(string id, Vector2 screenPos, Vector3 worldPos);
        /// <summary>
        /// 双击
        /// </summary>
        /// <param name="id"></param>
        void SendLeftDoubleClickMsg(string id, Vector2 screenPos, Vector3 worldPos);

        /// <summary>
        /// 右击监听实验对象
        /// </summary>
        /// <param name="id"></param>
        void SendRightDoubleClickMsg(string id, Vector2 screenPos, Vector3 worldPos);
        /// <summary>
        /// 手势,如平移，缩放和选转能导致
        /// 对象属性， 位置，缩放和旋转属性改变
        /// 得消息
        /// </summary>
        /// <param name="id"></param>
        /// <param name="objpath"></param>
        /// <param name="eventType"></param>
        /// <param name="pos"></param>
        void SendMoveMsg(string id, string objpath, string eventType, Vector3 pos);
        /// <summary>
        /// 第一次打开实验弹出的对象实体创建成功信息
        /// 但是没有用处
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="guid"></param>
        void OnCreateSuccess(string entityId, string guid);
        /// <summary>
        /// 原始读数改变
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="reading"></param>
        void OnReadingChanged(string entityId, string reading);
        /// <summary>
        /// 用户操作都会把当前操作路径发给excel或者数据库，
        /// 再返回路径的参数信息反向显示在excel或者数据库
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="type"></param>
        /// <param name="path"></param>
        void OnUserOperationChanged(string entityId, string guid, int type, string path, string actType, string flag);
        /// <summary>
        /// 当前读数所显示的状态
        /// 0— 禁用，
        /// 1--启用，
        /// 2--启用选中(被选中时的状态),
        /// 3--启用损坏(损坏的状态),
        /// 4--启用损坏，选中(损坏并选中的状态)
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="state"></param>
        void OnStateChanged(string entityId, bool state);
        /// <summary>
        /// 当半球显示和隐藏改变接口
        /// </summary>
        /// <param name="entityId"></param>
        void OnShowReadingItemChanged(string entityId);
        /// <summary>
        /// 当载物台自定义数据显示和隐藏的接口
        /// </summary>
        /// <param name="entityId"></param>
        void OnShowCustomItemChanged(string entityId);
        /// <summary>
        /// 手势点击三维实验对象
        /// </summary>
        /// <param name="id"></param>
        void SendLeapClickMsg(string id, Vector2 screenPos, Vector3 worldPos);
        /// <summary>
        /// 发送点击的空白处的屏幕坐标
        /// </summary>
        /// <param name="screenPosition"></param>
        void SendBlankClickMsg(Vector3 screenPosition);
        /// <summary>
        /// 发送双击空白处的屏幕坐标
        /// </summary>
        /// <param name="screenPosition"></param>
        void SendBlankDoubleClickMsg(Vector3 screenPosition);
        /// <summary>
        /// 向Lua发送删除对象
        /// </summary>
        /// <param name="ids"></param>
        void SendDeleteLabObj(string[] ids);
        /// <summary>
        /// 发射元素是否更新
        /// </summary>
        /// <param name="id"></param>
        void SendElementParamsUpdate(string id);
        /// <summary>
        /// 更新读数属性是否为固定位置
        /// </summary>
        /// <param name="entityId"></param>
        void SendFixWndPosUpdate(string entityId);
        /// <summary>
        /// Vlua界面显示设置
        /// </summary>
        /// <param name="state"></param>
        /// <param name="entityID"></param>
        void SendCameraViewStateMsg(bool state, string entityID);
        /// <summary>
        /// 发送信息对读数位置自适应
        /// </summary>
        /// <param name="entityId"></param>
        void SendReadingItemPosResetMsg(string entityId);
        /// <summary>
        /// 是否允许观察田字格状态改变
        /// </summary>
        /// <param name="entityId"></param>
        void OnIsCanObserveChange(string entityId, bool isCanObserve);
        /// <summary>
        /// 观察者视角显示信息
        /// </summary>
        /// <param name="entityId"></param>
        void OnObserveCameraChange(string entityId);
    }
}
