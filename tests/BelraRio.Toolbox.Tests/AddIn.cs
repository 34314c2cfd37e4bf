using System;

namespace BelraRio.Toolbox.Tests
{
    /// <summary>
    /// Reaches the add-in's internal classes through reflection: under Mono an InternalsVisibleTo check
    /// decodes the add-in's ThemeInfo attribute, whose PresentationFramework Mono lacks, and crashes the test host.
    /// </summary>
    internal static class AddIn
    {
        public static object Create(string typeName, params object[] args)
        {
            // Passing true makes a mistyped class name fail here with TypeLoadException, rather
            // than returning null and failing later inside Activator.
            Type type = typeof(IToolboxCustomService).Assembly.GetType("BelraRio.Toolbox." + typeName, true);
            return Activator.CreateInstance(type, args);
        }

        public static object Call(object target, string name, params object[] args)
        {
            // The method is looked up by name alone, so an overloaded name throws
            // AmbiguousMatchException. Whatever the method throws arrives wrapped in
            // TargetInvocationException.
            return target.GetType().GetMethod(name).Invoke(target, args);
        }

        public static T Get<T>(object target, string name)
        {
            // The cast unboxes, so T must match the property's exact type (int for ToolCount, not
            // long).
            return (T)target.GetType().GetProperty(name).GetValue(target);
        }
    }
}
