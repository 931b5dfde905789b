// Stand-in for StructureMap's static ObjectFactory, which the served StructureMap 4.7.1 no longer
// has: only the members Program calls, each handed on to one StructureMap Container.
using System;

namespace StructureMap
{
    internal static class ObjectFactory
    {
        private static Container container;

        internal static void Initialize(Action<ConfigurationExpression> action)
        {
            container = new Container(action);
        }

        internal static void Configure(Action<ConfigurationExpression> action)
        {
            container.Configure(action);
        }

        internal static T GetInstance<T>()
        {
            return container.GetInstance<T>();
        }
    }
}
