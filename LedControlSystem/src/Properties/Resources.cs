/*
 * Gives typed access to the assembly's embedded resources. One ResourceManager is created the
 * first time it is needed and cached in a static field. Icon1 and ProjectDir look up their values
 * by name through that manager on every read.
 */
namespace LedControlSystem.Properties
{
    /// <summary>
    /// The program's resources (Resources.resx): Icon1, the windows' icon, and ProjectDir.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("LedControlSystem.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon Icon1
        {
            // GetObject returns null when no resource has this name, and the cast then yields a
            // null Icon.
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("Icon1"); }
        }

        internal static string ProjectDir
        {
            get { return ResourceManager.GetString("ProjectDir"); }
        }
    }
}
