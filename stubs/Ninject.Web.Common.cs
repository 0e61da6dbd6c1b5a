// Stand-in for Ninject.Web.Common, which NuGet does not serve here: the Bootstrapper has MVC create
// its controllers through the kernel; the three modules are plain IHttpModules.
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernelInstance;

        public IKernel Kernel { get { return kernelInstance; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            IKernel kernel = kernelInstance = createKernelCallback();
            DependencyResolver.SetResolver(kernel.TryGet, t => new[] { kernel.TryGet(t) }.Where(o => o != null));
        }

        public void ShutDown()
        {
            if (kernelInstance != null)
                kernelInstance.Dispose();
            kernelInstance = null;
        }
    }

    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }

    public class OnePerRequestHttpModule : NinjectHttpModule { }

    public class HttpApplicationInitializationHttpModule : NinjectHttpModule { }
}
