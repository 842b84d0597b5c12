// Stand-in for the lab's common core (NDVLab, NDVLab.LabFramework): the setting model and the application values the host gives.
using System.Collections.Generic;
using ASEVLabGameMgr;
using UnityEngine.Events;

namespace NDVLab
{
    public class Singleton<T> where T : new()
    {
        public static readonly T Instance = new T();
    }

    public enum ApplicationType
    {
    }

    public enum UnityStandaloneType
    {
    }

    public interface IVLabCommon
    {
        ApplicationType ApplicationType { get; }
        UnityStandaloneType UnityStandaloneType { get; }
    }

    [Register(Singleton = true)]
    public class VLabCommon : IVLabCommon
    {
        /// <summary>Set by the host at start.</summary>
        public ApplicationType ApplicationType { get; set; }
        /// <summary>Set by the host at start.</summary>
        public UnityStandaloneType UnityStandaloneType { get; set; }
    }
}

namespace NDVLab.LabFramework
{
    public class LabModelInstance
    {
        public readonly SettingModel settingModelInstance = new SettingModel();
    }

    /// <summary>Keeps each setting and raises its event with the new value when a set changes it.</summary>
    public class SettingModel
    {
        private bool qiDongYinXiao;
        private bool xianShiDuShu;
        private bool xianShiXuHao;
        private bool xianShiSunHuai;
        private float suoFangBiLi = 1;

        public readonly UnityEvent<bool> OnQiDongYinXiaoChanged = new UnityEvent<bool>();
        public readonly UnityEvent<bool> OnXianShiDuShuChanged = new UnityEvent<bool>();
        public readonly UnityEvent<bool> OnXianShiXuHaoChanged = new UnityEvent<bool>();
        public readonly UnityEvent<bool> OnXianShiSunHuaiChanged = new UnityEvent<bool>();
        public readonly UnityEvent<float> OnSuoFangBiLiChange = new UnityEvent<float>();

        public bool QiDongYinXiao
        {
            get { return qiDongYinXiao; }
            set { Set(ref qiDongYinXiao, value, OnQiDongYinXiaoChanged); }
        }

        public bool XianShiDuShu
        {
            get { return xianShiDuShu; }
            set { Set(ref xianShiDuShu, value, OnXianShiDuShuChanged); }
        }

        public bool XianShiXuHao
        {
            get { return xianShiXuHao; }
            set { Set(ref xianShiXuHao, value, OnXianShiXuHaoChanged); }
        }

        public bool XianShiSunHuai
        {
            get { return xianShiSunHuai; }
            set { Set(ref xianShiSunHuai, value, OnXianShiSunHuaiChanged); }
        }

        public float SuoFangBiLi
        {
            get { return suoFangBiLi; }
            set { Set(ref suoFangBiLi, value, OnSuoFangBiLiChange); }
        }

        /// <summary>Set by the host at start.</summary>
        public float TableHeight { get; set; }

        public float EleLineRaidus { get; set; }

        private static void Set<T>(ref T field, T value, UnityEvent<T> changed)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            changed.Invoke(value);
        }
    }
}
