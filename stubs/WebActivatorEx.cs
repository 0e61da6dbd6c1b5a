// Stand-in for WebActivatorEx, which NuGet does not serve here: System.Web calls ActivationManager.Run
// before the application starts; it calls each method marked PreApplicationStartMethod, and the
// methods marked ApplicationShutdownMethod when the application's domain unloads.
using System;
using System.Reflection;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public abstract class ActivationMethodAttribute : Attribute
    {
        protected ActivationMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }
        public string MethodName { get; private set; }

        public void InvokeMethod()
        {
            Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    public sealed class PreApplicationStartMethodAttribute : ActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public sealed class ApplicationShutdownMethodAttribute : ActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            InvokeMethods<PreApplicationStartMethodAttribute>();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => InvokeMethods<ApplicationShutdownMethodAttribute>();
        }

        private static void InvokeMethods<T>() where T : ActivationMethodAttribute
        {
            // Only this assembly's attributes are read, whereas WebActivatorEx looks through the
            // application's assemblies, so registrations made elsewhere do not run here.
            foreach (T attribute in typeof(ActivationManager).Assembly.GetCustomAttributes(typeof(T), false))
                attribute.InvokeMethod();
        }
    }
}
