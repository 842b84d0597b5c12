using UnityEngine.Events;

namespace ASEVLabGameMgr
{
    /// <summary>
    /// 获取全局设置接口
    /// </summary>
    public interface IGlobalSettingAction
    {
        /// <summary>
        /// 是否打开音效
        /// </summary>
        bool IsAudioOn { get; set; }
        /// <summary>
        /// 监听音效设置
        /// </summary>
        /// <param name="listener"></param>
        void AddListenerOnAudioSetting(UnityAction<bool> listener);
        /// <summary>
        /// 是否打开读数显示
        /// </summary>
        bool IsReadingOn { get; set; }
        /// <summary>
        /// 监听读数设置
        /// </summary>
        /// <param name="listener"></param>
        void AddListenerOnReadingSetting(UnityAction<bool> listener);
        /// <summary>
        /// 是否打开序号显示
        /// </summary>
        bool IsNumberOn { get; set; }
        /// <summary>
        /// 监听序号设置
        /// </summary>
        /// <param name="listener"></param>
        void AddListenerOnNumberSetting(UnityAction<bool> listener);
        /// <summary>
        /// 是否打开损坏描述
        /// </summary>
        bool IsDamagedOn { get; set; }
        /// <summary>
        /// 监听损坏描述设置
        /// </summary>
        /// <param name="listener"></param>
        void AddListenerOnDamagedSetting(UnityAction<bool> listener);
        /// <summary>
        /// 全局缩放
        /// </summary>
        float GlobalScale { get; set; }
        /// <summary>
        /// 监听缩放
        /// </summary>
        /// <param name="listener"></param>
        void AddListenerOnScaleSetting(UnityAction<float> listener);
        /// <summary>
        /// 桌子高度
        /// </summary>
        float TableHeight { get; }
        /// <summary>
        /// 电学连线粗细
        /// </summary>
        float EleLineRaidus { get; set; }
        /// <summary>
        /// 仿真端类型API接口
        /// </summary>
        int AppType { get; }
        /// <summary>
        /// 仿真端种类API接口
        /// </summary>
        int AppStandaloneType { get; }
    }
}
