// Stands in for the BelraRio host program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelraRio.Framework;

namespace BelraRio
{
    /// <summary>
    /// The host's service registry and add-in finder.
    /// </summary>
    public static class Env
    {
        #region Field

        private static readonly List<object> services = new List<object>();
        private static Type[] addInTypes;

        #endregion

        #region Property

        public static string ProductName
        {
            get { return "BelraRio"; }
        }

        #endregion

        #region Services

        public static void AddService(object service)
        {
            services.Add(service);
        }

        public static T GetService<T>()
        {
            foreach (object service in services)
            {
                if (service is T)
                {
                    return (T)service;
                }
            }
            return default(T);
        }

        #endregion

        #region AddIns

        public static T[] GetAddIns<T>()
        {
            return GetAddInTypes<T>().Select(t => (T)Activator.CreateInstance(t)).ToArray();
        }

        public static Type[] GetAddInTypes<T>()
        {
            if (addInTypes == null)
            {
                addInTypes = FindAddInTypes();
            }
            return addInTypes.Where(t => typeof(T).IsAssignableFrom(t)).ToArray();
        }

        private static Type[] FindAddInTypes()
        {
            List<Type> found = new List<Type>();
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }

                foreach (Type type in types)
                {
                    if (type != null && type.IsClass && !type.IsAbstract
                        && type.IsDefined(typeof(AddInAttribute), false))
                    {
                        found.Add(type);
                    }
                }
            }
            return found.ToArray();
        }

        #endregion
    }
}
