using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;

namespace Fixer
{
    public static class PluginLoader
    {
        /// <summary>
        /// One instance of every class marked [FixerPlugin] that implements IFixer, from the
        /// Plugin.*.dll files in directory, in file name order.
        /// </summary>
        public static List<IFixer> Load(string directory)
        {
            List<IFixer> plugins = new List<IFixer>();
            string[] files = Directory.GetFiles(directory, "Plugin.*.dll");
            Array.Sort(files, StringComparer.Ordinal);

            foreach (string file in files)
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes())
                {
                    if (!type.IsAbstract && typeof(IFixer).IsAssignableFrom(type) && type.IsDefined(typeof(FixerPluginAttribute), false))
                    {
                        plugins.Add((IFixer)Activator.CreateInstance(type));
                    }
                }
            }

            return plugins;
        }
    }
}
