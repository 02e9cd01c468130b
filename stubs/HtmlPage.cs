// Stand-in for Silverlight's HTML bridge (System.Windows.Browser). It is the hosting page: it keeps
// the objects registered for script, has the page functions isRunningInSU, send and sendScript, and
// raises "onunload" when the application exits. The host application behind send is HostApplication.
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows.Browser
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ScriptableTypeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public sealed class ScriptableMemberAttribute : Attribute { }

    public class HtmlEventArgs : EventArgs { }

    public static class HtmlPage
    {
        private static readonly Dictionary<string, object> scriptableObjects = new Dictionary<string, object>();

        public static HtmlWindow Window { get; } = new HtmlWindow();

        public static void RegisterScriptableObject(string scriptKey, object instance)
        {
            scriptableObjects[scriptKey] = instance;
        }

        /// <summary>
        /// Calls a [ScriptableMember] method of a registered object, as the page's script does.
        /// </summary>
        internal static object CallScriptableMember(string scriptKey, string name, params object[] args)
        {
            object target = scriptableObjects[scriptKey];
            MethodInfo method = target.GetType().GetMethod(name);
            if (method == null || method.GetCustomAttribute<ScriptableMemberAttribute>() == null)
                throw new InvalidOperationException(name + " is not a scriptable member of " + scriptKey);
            return method.Invoke(target, args);
        }
    }

    public class HtmlWindow
    {
        private readonly Dictionary<string, List<EventHandler<HtmlEventArgs>>> handlers = new Dictionary<string, List<EventHandler<HtmlEventArgs>>>();
        private readonly HostApplication host = new HostApplication();
        private bool exitHooked;

        /// <summary>
        /// Calls a function of the page. A function the page does not have throws
        /// InvalidOperationException, as the Silverlight bridge does.
        /// </summary>
        public object Invoke(string name, params object[] args)
        {
            switch (name)
            {
                case "isRunningInSU":
                    return false;
                case "send":
                    host.Receive(args[0] as string);
                    return true;
                case "sendScript":
                    Console.WriteLine("script: " + args[0]);
                    return true;
                default:
                    throw new InvalidOperationException("The page has no function named " + name);
            }
        }

        public void AttachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
        {
            if (!handlers.ContainsKey(eventName))
                handlers[eventName] = new List<EventHandler<HtmlEventArgs>>();
            handlers[eventName].Add(handler);

            // The page unloads when the application exits.
            if (!exitHooked && Application.Current != null)
            {
                Application.Current.Exit += (sender, e) => Raise("onunload");
                exitHooked = true;
            }
        }

        public void DetachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
        {
            if (handlers.ContainsKey(eventName))
                handlers[eventName].Remove(handler);
        }

        private void Raise(string eventName)
        {
            if (handlers.ContainsKey(eventName))
            {
                // A handler may detach itself while the event is raised.
                foreach (var handler in handlers[eventName].ToArray())
                    handler(this, new HtmlEventArgs());
            }
        }
    }
}
