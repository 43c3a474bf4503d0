using System;
using System.Reflection;

namespace Tests
{
    /// <summary>The private fields and handlers of the classes under test, by reflection.</summary>
    static class Reflect
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // t names the type when o is null (a static field).
        public static T Get<T>(object o, string field, Type t = null) { return (T)(t ?? o.GetType()).GetField(field, Private).GetValue(o); }

        public static void Set(object o, string field, object value) { o.GetType().GetField(field, Private).SetValue(o, value); }

        public static void Call(object o, string method, params object[] args) { o.GetType().GetMethod(method, Private).Invoke(o, args); }

        // Calls an event handler with (null, EventArgs.Empty).
        public static void Click(object o, string handler) { Call(o, handler, null, EventArgs.Empty); }
    }
}
