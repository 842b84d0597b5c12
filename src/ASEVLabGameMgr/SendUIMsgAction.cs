/*
 * Turns lab-object interactions and state changes into keyed messages. Each method picks a fixed
 * key string, builds a small payload, and hands both to one of three senders called through this:
 * SendMsgLabAction for input actions such as clicks, drags and user operations,
 * SendMsgLabObjectInfo for object info and state changes, and SendMsgByChannel on MsgChannel.Local
 * for the remaining notifications. The class has no fields, so every call is independent, and any
 * order between messages is set by the caller. Receivers match on the key string and expect a
 * particular payload type for it, so renaming a key or changing its payload type breaks them.
 */
using UnityEngine;
using Autofac;
using LitJson;
using NDVLab.LabEvent;

namespace ASEVLabGameMgr
{
    [RegisterAttribute(Singleton = false)]
   public partial class SendUIMsgAction : ISendUIMsgAction,IMsgSender
    {
        /// <summary>
        /// Builds a LabObjectActionData holding the object id and both positions; the right, double
        /// and gesture click methods below use the same payload and differ only in their key.
        /// </summary>
        public void SendLeftClickMsg(string id, Vector2 screenPos, Vector3 worldPos)
        {
            string sendkey = "LeftClick";
            object data = new LabObjectActionData()
            {
                id = id,
                screenPos = screenPos,
                worldPos = worldPos
            };
            this.SendMsgLabAction(sendkey, data);
        }

        /// <summary>
        /// Same payload as LeftClick under the key "RightClick".
        /// </summary>
        public void SendRightClickMsg(string id, Vector2 screenPos, Vector3 worldPos)
        {
            string sendkey = "RightClick";
            object data = new LabObjectActionData()
            {
                id = id,
                screenPos = screenPos,
                worldPos = worldPos
            };
            this.SendMsgLabAction(sendkey, data);
        }

        public void SendLeftDoubleClickMsg(string id, Vector2 screenPos, Vector3 worldPos)
        {
            string sendkey = "LeftDoubleClick";
            object data = new LabObjectActionData()
            {
                id = id,
                screenPos = screenPos,
                worldPos = worldPos
            };
            this.SendMsgLabAction(sendkey, data);
        }

        public void SendRightDoubleClickMsg(string id, Vector2 screenPos, Vector3 worldPos)
        {
            string sendkey = "RightDoubleClick";
            object data = new LabObjectActionData()
            {
                id = id,
                screenPos = screenPos,
                worldPos = worldPos
            };
            this.SendMsgLabAction(sendkey, data);
        }

        /// <summary>
        /// All six arguments are copied unchanged into a LabObjectTypeData; type stays an int while
        /// actType and flag stay strings.
        /// </summary>
        public void OnUserOperationChanged(string entityId, string guid, int type, string path, string actType, string flag)
        {
            string sendkey = "UserOperation";
            object data = new LabObjectTypeData()
            {
                entityID = entityId, guid=guid,type=type,path=path,actType=actType,flag =flag
            };
            this.SendMsgLabAction(sendkey, data);
        }

        /// <summary>
        /// Gesture click, sent on the action path with the same payload shape as the mouse clicks.
        /// </summary>
        public void SendLeapClickMsg(string id, Vector2 screenPos, Vector3 worldPos)
        {
            string sendkey = "LeapClick";
            object data = new LabObjectActionData()
            {
                id = id,
                screenPos = screenPos,
                worldPos = worldPos
            };
            this.SendMsgLabAction(sendkey, data);
        }

        /// <summary>
        /// Only screenPos is filled in, so id and worldPos keep their defaults and the message
        /// names no object.
        /// </summary>
        public void SendBlankClickMsg(Vector3 screenPosition)
        {
            string sendkey = "BlankClick";
            object data = new LabObjectActionData()
            {
                screenPos = screenPosition
            };
            this.SendMsgLabAction(sendkey, data);
        }

        public void SendBlankDoubleClickMsg(Vector3 screenPosition)
        {
            string sendkey = "BlankDoubleClick";
            object data = new LabObjectActionData()
            {
                screenPos = screenPosition
            };
            this.SendMsgLabAction(sendkey, data);
        }

        /// <summary>
        /// The drag event type goes into the payload's type field, with pos as worldPos; screenPos
        /// is not set.
        /// </summary>
        public void SendMoveMsg(string id, string objpath, string eventType, Vector3 pos)
        {
            string sendkey = "Dragging";
            object data = new LabObjectActionData()
            {
                id = id,
                worldPos = pos,
                type = eventType,
            };
            this.SendMsgLabAction(sendkey, data);
        }

        /// <summary>
        /// Sent on the info path rather than the action path, wrapping entityID and guid in a
        /// LabObjectId.
        /// </summary>
        public void OnCreateSuccess(string entityId, string guid)
        {
            string sendkey = "Create";
            object data = new LabObjectId()
            {
                entityID = entityId,guid=guid
            };
            this.SendMsgLabObjectInfo(sendkey, data);
        }

        /// <summary>
        /// Only the id is set, so the message says which object changed but carries no shown or
        /// hidden value; isTrue keeps its default.
        /// </summary>
        public void OnShowReadingItemChanged(string entityId)
        {
            string sendkey = "LabObjectShowReadingItemChanged";
            var boolData = new LabObjectBoolData();
            boolData.id = entityId;
            this.SendMsgLabObjectInfo(sendkey, boolData);
        }

        /// <summary>
        /// Same id-only LabObjectBoolData as the reading-item message, under its own key.
        /// </summary>
        public void OnShowCustomItemChanged(string entityId)
        {
            string sendkey = "LabObjectShowCustomItemChanged";
            var boolData = new LabObjectBoolData();
            boolData.id = entityId;
            this.SendMsgLabObjectInfo(sendkey, boolData);
        }

        /// <summary>
        /// The id array itself is the payload and goes out on the local channel with no check, so
        /// an empty array is still sent.
        /// </summary>
        public void SendDeleteLabObj(string[] ids)
        {
            this.SendMsgByChannel(MsgChannel.Local, "LuaProactiveDeleteLabObj", ids);
        }

        /// <summary>
        /// Local-channel message whose payload is the bare id string rather than a wrapper object.
        /// </summary>
        public void SendElementParamsUpdate(string id)
        {
            this.SendMsgByChannel(MsgChannel.Local, "ElementParamsUpdate", id);
        }

        public void SendFixWndPosUpdate(string entityId)
        {
            this.SendMsgByChannel(MsgChannel.Local, "FixWndPosUpdate", entityId);
        }

        /// <summary>
        /// Unlike the two id-only bool messages above, isTrue here carries the state; the id is
        /// assigned after construction.
        /// </summary>
        public void SendCameraViewStateMsg(bool state, string entityID)
        {
            string sendkey = "CameraViewState";
            var boolData = new LabObjectBoolData()
            {
                isTrue = state,
            };
            boolData.id = entityID;
            this.SendMsgLabObjectInfo(sendkey, boolData);
        }

        public void SendReadingItemPosResetMsg(string entityID)
        {
            this.SendMsgByChannel(MsgChannel.Local, "ReadingItemPosReset", entityID);
        }

        /// <summary>
        /// The payload type has the same name as the key and pairs the entity id with the new flag.
        /// </summary>
        public void OnIsCanObserveChange(string entityId, bool isCanObserve)
        {
            string sendkey = "IsCanObserveChange";
            var uiSenderData = new IsCanObserveChange()
            {
                entityId = entityId,
                isCanObserve = isCanObserve
            };
            this.SendMsgLabObjectInfo(sendkey, uiSenderData);
        }
        /// <summary>
        /// Sends the bare entityId string on the info path, unlike the other info messages, which
        /// wrap the id in an object.
        /// </summary>
        public void OnObserveCameraChange(string entityId)
        {
            string sendkey = "ObserveCameraChange";
            this.SendMsgLabObjectInfo(sendkey, entityId);
        }
    }
}
