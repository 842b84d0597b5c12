/*
 * Exposes the global lab settings through IGlobalSettingAction by forwarding every property read,
 * write and listener registration to the settingModelInstance held by Singleton<LabModelInstance>.
 * The class keeps no state of its own, so each read reflects the shared model at that moment, and
 * a value set here is seen by all other users of that model. Change notifications come from the
 * model's UnityEvents; this class only attaches listeners and never removes them. AppType and
 * AppStandaloneType instead resolve IVLabCommon from DependencyInjection.Container on every read
 * and return fixed fallback numbers when it is null.
 */
using UnityEngine;
using NDVLab;
using NDVLab.LabFramework;
using Autofac;
using UnityEngine.Events;
namespace ASEVLabGameMgr
{
    [RegisterAttribute(Singleton = true)]
    public class GlobalSettingAction : IGlobalSettingAction
    {
        /// <summary>
        /// Both get and set go to QiDongYinXiao on the shared model at each access, so nothing is
        /// cached here and a change made elsewhere is visible immediately.
        /// </summary>
        public bool IsAudioOn
        {
            get
            {
                return Singleton<LabModelInstance>.Instance.settingModelInstance.QiDongYinXiao;
            }
            set
            {
                Singleton<LabModelInstance>.Instance.settingModelInstance.QiDongYinXiao = value;
            }
        }
        /// <summary>
        /// Adds the listener to the model's OnQiDongYinXiaoChanged event; nothing in this class
        /// removes it again, so a caller that goes away has to detach it from that event itself.
        /// </summary>
        public void AddListenerOnAudioSetting(UnityAction<bool> listener)
        {
            Singleton<LabModelInstance>.Instance.settingModelInstance.OnQiDongYinXiaoChanged.AddListener(listener);
        }
        /// <summary>
        /// Same pass-through pattern as IsAudioOn, backed by XianShiDuShu.
        /// </summary>
        public bool IsReadingOn
        {
            get
            {
                return Singleton<LabModelInstance>.Instance.settingModelInstance.XianShiDuShu;
            }
            set
            {
                Singleton<LabModelInstance>.Instance.settingModelInstance.XianShiDuShu = value;
            }
        }
        public void AddListenerOnReadingSetting(UnityAction<bool> listener)
        {
            Singleton<LabModelInstance>.Instance.settingModelInstance.OnXianShiDuShuChanged.AddListener(listener);
        }
        /// <summary>
        /// Same pass-through pattern, backed by XianShiXuHao.
        /// </summary>
        public bool IsNumberOn
        {
            get
            {
                return Singleton<LabModelInstance>.Instance.settingModelInstance.XianShiXuHao;
            }
            set
            {
                Singleton<LabModelInstance>.Instance.settingModelInstance.XianShiXuHao = value;
            }
        }
        public void AddListenerOnNumberSetting(UnityAction<bool> listener)
        {
            Singleton<LabModelInstance>.Instance.settingModelInstance.OnXianShiXuHaoChanged.AddListener(listener);
        }
        /// <summary>
        /// Same pass-through pattern, backed by XianShiSunHuai.
        /// </summary>
        public bool IsDamagedOn
        {
            get
            {
                return Singleton<LabModelInstance>.Instance.settingModelInstance.XianShiSunHuai;
            }
            set
            {
                Singleton<LabModelInstance>.Instance.settingModelInstance.XianShiSunHuai = value;
            }
        }
        public void AddListenerOnDamagedSetting(UnityAction<bool> listener)
        {
            Singleton<LabModelInstance>.Instance.settingModelInstance.OnXianShiSunHuaiChanged.AddListener(listener);
        }
        /// <summary>
        /// The value is written to SuoFangBiLi without any range check here, so any limit on the
        /// scale has to come from the model.
        /// </summary>
        public float GlobalScale
        {
            get
            {
                return Singleton<LabModelInstance>.Instance.settingModelInstance.SuoFangBiLi;
            }
            set
            { 
                Singleton<LabModelInstance>.Instance.settingModelInstance.SuoFangBiLi = value;
            }
        }
        /// <summary>
        /// Unlike the bool settings, this listener takes a float and is attached to the event named
        /// OnSuoFangBiLiChange.
        /// </summary>
        public void AddListenerOnScaleSetting(UnityAction<float> listener)
        {
            Singleton<LabModelInstance>.Instance.settingModelInstance.OnSuoFangBiLiChange.AddListener(listener);
        }
        /// <summary>
        /// Read-only through this interface, so callers cannot change the table height here even
        /// though the model holds the value.
        /// </summary>
        public float TableHeight
        {
            get
            {
                return Singleton<LabModelInstance>.Instance.settingModelInstance.TableHeight;
            }
        }
        public float EleLineRaidus
        {
            get
            {
                return Singleton<LabModelInstance>.Instance.settingModelInstance.EleLineRaidus;
            }
            set
            {
                Singleton<LabModelInstance>.Instance.settingModelInstance.EleLineRaidus = value;
            }
        }
        /// <summary>
        /// Resolves IVLabCommon on every read rather than caching it, and casts its ApplicationType
        /// to int; 1 is returned only when the resolved instance is null.
        /// </summary>
        public int AppType
        {
            get
            {
                var commonCore = DependencyInjection.Container.Resolve<IVLabCommon>();
                if (commonCore != null)
                    return (int)commonCore.ApplicationType;
                return 1;
            }
        }
        /// <summary>
        /// Same lookup as AppType but for UnityStandaloneType, with 5 returned only when the
        /// resolved instance is null.
        /// </summary>
        public int AppStandaloneType
        {
            get
            {
                var commonCore = DependencyInjection.Container.Resolve<IVLabCommon>();
                if (commonCore != null)
                    return (int)commonCore.UnityStandaloneType;
                return 5;
            }
        }
    }
}
