/*
 * Builds one Autofac container for the program by scanning the assembly that declares
 * RegisterAttribute for classes that carry the attribute. Each such class is registered under
 * every interface it implements. It is shared as one instance when Singleton is set, and otherwise
 * made new on each resolve.
 */
using System.Reflection;
using Autofac;

namespace ASEVLabGameMgr
{
    /// <summary>
    /// 依赖注入容器
    /// </summary>
    public static class DependencyInjection
    {
        /// <summary>
        /// 由所有标记RegisterAttribute的类构建一次，按其实现的每个接口注册
        /// </summary>
        public static readonly IContainer Container = Build();

        private static IContainer Build()
        {
            var builder = new ContainerBuilder();
            foreach (var type in typeof(RegisterAttribute).Assembly.GetTypes())
            {
                var register = type.GetCustomAttribute<RegisterAttribute>();
                if (register == null)
                {
                    continue;
                }
                // Registered only under its interfaces, so a class is resolved through an
                // interface and then cast, as LabHost does with IVLabCommon.
                var registration = builder.RegisterType(type).AsImplementedInterfaces();
                if (register.Singleton)
                {
                    registration.SingleInstance();
                }
            }
            return builder.Build();
        }
    }
}
