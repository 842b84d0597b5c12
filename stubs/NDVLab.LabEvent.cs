// Stand-in for the lab's message library (NDVLab.LabEvent): every message goes to one event that the UI side listens to.
using System;
using UnityEngine;

namespace NDVLab.LabEvent
{
    public interface IMsgSender
    {
    }

    public enum MsgChannel
    {
        Local,
    }

    public static class MsgSenderExtension
    {
        /// <summary>Each message sent: its route (LabAction, LabObjectInfo or the channel), its key and its payload.</summary>
        public static event Action<string, string, object> MsgSent;

        public static void SendMsgLabAction(this IMsgSender sender, string key, object data)
        {
            MsgSent?.Invoke("LabAction", key, data);
        }

        public static void SendMsgLabObjectInfo(this IMsgSender sender, string key, object data)
        {
            MsgSent?.Invoke("LabObjectInfo", key, data);
        }

        public static void SendMsgByChannel(this IMsgSender sender, MsgChannel channel, string key, object data)
        {
            MsgSent?.Invoke(channel.ToString(), key, data);
        }
    }

    public class LabObjectActionData
    {
        public string id;
        public Vector2 screenPos;
        public Vector3 worldPos;
        public string type;
    }

    public class LabObjectTypeData
    {
        public string entityID;
        public string guid;
        public int type;
        public string path;
        public string actType;
        public string flag;
    }

    public class LabObjectId
    {
        public string entityID;
        public string guid;
    }

    public class LabObjectInfoData
    {
        public string id;
        public string reading;
    }

    public class LabObjectBoolData : LabObjectInfoData
    {
        public bool isTrue;
    }

    public class IsCanObserveChange
    {
        public string entityId;
        public bool isCanObserve;
    }
}
