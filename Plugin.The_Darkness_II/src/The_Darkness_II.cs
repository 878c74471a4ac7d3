using Library.Plugin;
using Library.Plugin.Attributes;
using Library.Plugin.Interfaces;

namespace Plugin.The_Darkness_II
{
    /// <summary>
    /// Joins The Darkness II's Configuration window to the main window. It holds no fix: no
    /// process name or memory offsets are known for this game.
    /// </summary>
    [FixerPlugin("The Darkness II")]
    public class The_Darkness_II : BasePlugin, IFixer
    {
        public The_Darkness_II()
        {
            Name = "The Darkness II";
            Icon = Properties.Resources.Icon;
            ConfigurationForm = new Configuration();
        }
    }
}
