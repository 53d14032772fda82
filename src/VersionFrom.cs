/*
 * Version dialog that shows the running assembly's name and version, using the optional dialog
 * font.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace ShogiGUI
{
    public partial class VersionFrom : Form
    {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public VersionFrom()
		{
			InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        private void VersionFrom_Load(object sender, EventArgs e)
        {
            // Reads the executing assembly's own metadata.
            AssemblyName ver = Assembly.GetExecutingAssembly().GetName();

            label1.Text = ver.Name + " version " + ver.Version;
        }
    }
}
