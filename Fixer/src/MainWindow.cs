using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Library.Plugin.Interfaces;

namespace Fixer
{
    /// <summary>
    /// Lists the plugins; shows the selected one's values, and enables, disables and configures
    /// it. A timer keeps every plugin's values current, which also lets EnableOnLaunch plugins
    /// apply themselves, and applies the fix again for enabled plugins with TimerNeeded 1.
    /// </summary>
    public class MainWindow : Form
    {
        /// <summary>
        /// Same order as the list view items and their icons, so a selected index maps straight
        /// into it.
        /// </summary>
        private readonly List<IFixer> plugins;

        public MainWindow(List<IFixer> plugins)
        {
            this.plugins = plugins;
            this.InitializeComponent();

            foreach (IFixer plugin in plugins)
            {
                // A plugin without an icon gets a blank 32x32 image, so each item's image index
                // stays equal to its position.
                this.imageListIcons.Images.Add(plugin.Icon ?? new Bitmap(32, 32));
                this.listViewPlugins.Items.Add(plugin.Name, this.imageListIcons.Images.Count - 1);
            }

            if (plugins.Count > 0)
            {
                this.listViewPlugins.Items[0].Selected = true;
                this.listViewPlugins.Items[0].Focused = true;
            }

            // Ticks come every second (Interval 1000) on the UI thread, so plugin calls never
            // overlap the window's own handlers.
            this.timerUpdate.Start();
        }

        /// <summary>
        /// The plugin selected in the list, or null.
        /// </summary>
        public IFixer SelectedPlugin => this.listViewPlugins.SelectedIndices.Count > 0 ? this.plugins[this.listViewPlugins.SelectedIndices[0]] : null;

        /// <summary>
        /// One timer tick: every plugin's values, then the fixes that must be applied again.
        /// </summary>
        public void UpdatePlugins()
        {
            foreach (IFixer plugin in this.plugins)
            {
                plugin.UpdateValues();
                // With TimerNeeded 1, Enable runs again on every tick while the plugin stays
                // enabled; other values never re-enable here.
                if (plugin.Enabled && plugin.TimerNeeded == 1)
                {
                    plugin.Enable();
                }
            }

            this.ShowSelectedPlugin();
        }

        private void ShowSelectedPlugin()
        {
            IFixer plugin = this.SelectedPlugin;
            this.buttonEnable.Enabled = plugin != null;
            this.buttonConfiguration.Enabled = plugin != null;
            // Clearing and refilling between BeginUpdate and EndUpdate repaints once per tick
            // instead of once per row.
            this.listViewValues.BeginUpdate();
            this.listViewValues.Items.Clear();

            if (plugin != null)
            {
                this.buttonEnable.Text = plugin.Enabled ? "&Disable" : "&Enable";
                string[] titles = plugin.ValuesTitles ?? new string[0];
                string[] values = plugin.Values ?? new string[0];
                // Titles decide the rows: an empty title hides its value, a missing value shows
                // blank, and values past the last title never show.
                for (int i = 0; i < titles.Length; i++)
                {
                    if (!string.IsNullOrEmpty(titles[i]))
                    {
                        this.listViewValues.Items.Add(new ListViewItem(new[] { titles[i], i < values.Length ? values[i] : string.Empty }));
                    }
                }
            }

            this.listViewValues.EndUpdate();
        }

        private void ButtonEnable_Click(object sender, EventArgs e)
        {
            IFixer plugin = this.SelectedPlugin;
            if (plugin.Enabled)
            {
                plugin.Disable();
            }
            else
            {
                plugin.Enable();
            }

            // Read at once, so the button text and values change now rather than on the next tick.
            plugin.UpdateValues();
            this.ShowSelectedPlugin();
        }

        private void ButtonConfiguration_Click(object sender, EventArgs e)
        {
            this.SelectedPlugin.ShowConfiguration();
            // Redrawn after ShowConfiguration returns, since new settings may change the values
            // shown.
            this.ShowSelectedPlugin();
        }

        private void ListViewPlugins_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && this.SelectedPlugin != null)
            {
                this.ButtonEnable_Click(sender, e);
                e.Handled = true;
            }
        }

        #region Initialize Components

        private ListView listViewPlugins;
        private ImageList imageListIcons;
        private ListView listViewValues;
        private Button buttonEnable;
        private Button buttonConfiguration;
        private Timer timerUpdate;

        /// <summary>
        /// The list takes arrows; Enter or Alt+E enables, Enter or Alt+D disables, Alt+C configures.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageListIcons = new ImageList { ImageSize = new Size(32, 32), ColorDepth = ColorDepth.Depth32Bit };

            this.listViewPlugins = new ListView
            {
                Location = new Point(12, 12),
                Size = new Size(260, 338),
                View = View.Tile,
                TileSize = new Size(236, 36),
                LargeImageList = this.imageListIcons,
                MultiSelect = false,
                HideSelection = false,
                TabIndex = 0
            };
            this.listViewPlugins.SelectedIndexChanged += (sender, e) => this.ShowSelectedPlugin();
            this.listViewPlugins.KeyDown += this.ListViewPlugins_KeyDown;

            this.listViewValues = new ListView
            {
                Location = new Point(284, 12),
                Size = new Size(300, 298),
                View = View.Details,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                FullRowSelect = true,
                TabIndex = 1
            };
            this.listViewValues.Columns.Add("Title", 150);
            this.listViewValues.Columns.Add("Value", 146);

            this.buttonEnable = new Button { Location = new Point(284, 322), Size = new Size(145, 28), Text = "&Enable", TabIndex = 2 };
            this.buttonEnable.Click += this.ButtonEnable_Click;

            this.buttonConfiguration = new Button { Location = new Point(439, 322), Size = new Size(145, 28), Text = "&Configuration", TabIndex = 3 };
            this.buttonConfiguration.Click += this.ButtonConfiguration_Click;

            this.timerUpdate = new Timer { Interval = 1000 };
            this.timerUpdate.Tick += (sender, e) => this.UpdatePlugins();

            this.ClientSize = new Size(596, 362);
            this.Controls.Add(this.listViewPlugins);
            this.Controls.Add(this.listViewValues);
            this.Controls.Add(this.buttonEnable);
            this.Controls.Add(this.buttonConfiguration);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Fixer";
        }

        #endregion
    }
}
