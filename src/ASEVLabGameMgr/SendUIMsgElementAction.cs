/*
 * Part of SendUIMsgAction: it reads an element's parameters through the container's
 * IVLabObjectData, and turns a lab object's reading or state changes into LabObjectInfo messages
 * for the UI.
 */
using Autofac;
using LitJson;
using NDVLab.LabEvent;
using RalvoRo.VLabDataManager;

namespace ASEVLabGameMgr
{
    public partial class SendUIMsgAction
    {
        public JsonData GetElementParams(string id)
        {
            var vlabData = DependencyInjection.Container.Resolve<IVLabObjectData>();
            return vlabData.GetElementParams(id);
        }

        public void OnReadingChanged(string entityId, string reading)
        {
            string sendkey = "LabObjectReadingChanged";
            object data = new LabObjectInfoData()
            {
                id = entityId,
                reading = reading
            };
            this.SendMsgLabObjectInfo(sendkey, data);
        }

        /// <summary>
        /// This goes out on the same LabObjectInfo route as reading changes, so only the key tells
        /// the UI which change it is.
        /// </summary>
        public void OnStateChanged(string entityId, bool state)
        {
            string sendkey = "LabObjectStateChanged";
            var boolData = new LabObjectBoolData()
            {
                isTrue = state,
            };
            boolData.id = entityId;
            this.SendMsgLabObjectInfo(sendkey, boolData);
        }
    }
}
