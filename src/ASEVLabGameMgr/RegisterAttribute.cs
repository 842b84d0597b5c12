using System;

namespace ASEVLabGameMgr
{
    /// <summary>
    /// 标记注册到依赖注入容器的类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        /// <summary>
        /// 是否单例，否则每次获取都新建实例
        /// </summary>
        public bool Singleton { get; set; }
    }
}
