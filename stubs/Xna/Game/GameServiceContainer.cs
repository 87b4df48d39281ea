// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GameServiceContainer: services stored by type.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public class GameServiceContainer : IServiceProvider
    {
        private readonly Dictionary<Type, object> m_Services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            lock (m_Services)
            {
                if (m_Services.ContainsKey(type))
                {
                    throw new ArgumentException("A service of this type is already present: " + type.FullName);
                }
                // A null provider is stored here without complaint, whereas XNA's AddService
                // throws ArgumentNullException for it.
                m_Services.Add(type, provider);
            }
        }

        public void RemoveService(Type type)
        {
            lock (m_Services)
            {
                m_Services.Remove(type);
            }
        }

        public object GetService(Type serviceType)
        {
            lock (m_Services)
            {
                object provider;
                m_Services.TryGetValue(serviceType, out provider);
                return provider;
            }
        }
    }
}
