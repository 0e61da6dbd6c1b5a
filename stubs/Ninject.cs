// Stand-in for Ninject, which NuGet does not serve here: a kernel that builds each requested type
// from its bindings and its constructor's arguments. Only the members this site calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    public interface IKernel : IDisposable
    {
        BindingBuilder<T> Bind<T>();
        object TryGet(Type service);
    }

    public class BindingBuilder<T>
    {
        private readonly StandardKernel kernel;

        internal BindingBuilder(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            kernel.Bindings[typeof(T)] = ctx => kernel.Create(typeof(TImplementation));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            kernel.Bindings[typeof(T)] = ctx => method(ctx);
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        internal readonly Dictionary<Type, Func<IContext, object>> Bindings = new Dictionary<Type, Func<IContext, object>>();

        public IKernel Kernel { get { return this; } }

        public BindingBuilder<T> Bind<T>()
        {
            return new BindingBuilder<T>(this);
        }

        /// <summary>
        /// The bound object, else a new instance of a concrete type whose constructor's arguments
        /// can all be built; null when neither can be had.
        /// </summary>
        public object TryGet(Type service)
        {
            Func<IContext, object> binding;
            if (Bindings.TryGetValue(service, out binding))
                return binding(this);
            return service.IsAbstract || service.ContainsGenericParameters ? null : Create(service);
        }

        internal object Create(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                return null;
            object[] arguments = constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
            return arguments.Contains(null) ? null : constructor.Invoke(arguments);
        }

        public void Dispose()
        {
            Bindings.Clear();
        }
    }
}
