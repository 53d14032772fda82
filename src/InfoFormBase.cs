/*
 * Base for docked info windows that can apply a user-chosen window font. InitializeFont must run
 * before SetFont, because SetFont builds its font from keepFont.
 */
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;

namespace ShogiGUI
{
    public class InfoFormBase : DockContent
    {
        private Font keepFont;

        public void InitializeFont()
        {
            // Saved before any font change, so later SetFont calls start from the form's own font.
            keepFont = Font;
            if (Settings.AppSettings.UseWindowFont)
            {
                SetFont(Settings.AppSettings.WindowFont);
                FontUtils.MenuFontChange(this, FontUtils.CreateFont(Settings.AppSettings.WindowFont, null));
            }
        }

        public void SetFont(string name)
        {
            FontUtils.FontChange(this, FontUtils.CreateFont(name, keepFont));
        }
    }
}
