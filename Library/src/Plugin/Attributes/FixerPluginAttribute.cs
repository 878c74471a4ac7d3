using System;

namespace Library.Plugin.Attributes
{
    /// <summary>
    /// Marks a class that the main window loads as a plugin. The text is the plugin's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class FixerPluginAttribute : Attribute
    {
        public FixerPluginAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
