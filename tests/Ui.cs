using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Fixer.Tests
{
    /// <summary>
    /// Reaches a window's controls as a user would see them: by the field that holds them.
    /// </summary>
    public static class Ui
    {
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }

            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Opens the plugin's Configuration as the main window's Configuration button does, lets
        /// change set it up, and closes it with its Close Window button.
        /// </summary>
        public static void Configure(Library.Plugin.Interfaces.IFixer plugin, Action<Form> change)
        {
            Form form = (plugin as Library.Plugin.BasePlugin)?.ConfigurationForm ?? Field<Form>(plugin, "configurationForm");
            EventHandler shown = null;
            shown = (sender, e) =>
            {
                form.Shown -= shown;
                change(form);
                Descendants(form).OfType<Button>().Single(button => button.Text == "Close Window").PerformClick();
            };
            form.Shown += shown;
            plugin.ShowConfiguration();
        }

        public static void Choose(Form form, string field, int index) => Field<ComboBox>(form, field).SelectedIndex = index;

        public static void Check(Form form, string field, bool check) => Field<CheckBox>(form, field).Checked = check;

        public static System.Collections.Generic.IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
    }
}
