/*
 * Carries a marker event id in an EventArgs, and provides WinForms font helpers: two recursive
 * walks push one font through a control tree, while the CreateFont overloads and ConvertFromFont
 * turn fonts into strings and back, falling back to 9-point MS UI Gothic when input is empty or
 * cannot be parsed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    public class MarkerEventArgs : EventArgs
    {
        public MarkerEventId EventId;
        public MarkerEventArgs(MarkerEventId id)
        {
            EventId = id;
        }
    }

    public static class FontUtils
    {
        /// <summary>
        /// Only ContainerControl instances get the font set directly, but every child is still
        /// visited, so containers nested at any depth are reached.
        /// </summary>
        public static void FontChange(Control control, Font font)
        {
            if (control is ContainerControl)
            {
                control.Font = font;
            }
            foreach (Control ctrl in control.Controls)
            {
                FontChange(ctrl, font);
            }
        }

        /// <summary>
        /// Sets the font on MenuStrip controls and on any control's attached context menu, visiting
        /// every child recursively.
        /// </summary>
        public static void MenuFontChange(Control control, Font font)
        {
            if (control is MenuStrip)
            {
                control.Font = font;
            }
            if (control.ContextMenuStrip != null)
            {
                control.ContextMenuStrip.Font = font;
            }
            foreach (Control ctrl in control.Controls)
            {
                MenuFontChange(ctrl, font);
            }
        }

        /// <summary>
        /// A null or empty string, or one FontConverter cannot parse, yields orgFont itself when
        /// given, otherwise the default font.
        /// </summary>
        public static Font CreateFont(string fontStr, Font orgFont = null)
        {
            Font font;
            if (string.IsNullOrEmpty(fontStr))
            {
                if (orgFont == null)
                {
                    font = new Font("MS UI Gothic", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
                }
                else
                {
                    font = orgFont;
                }
                return font;
            }

            FontConverter fc = new FontConverter();
            try
            {
                font = (Font)fc.ConvertFromString(fontStr);
            }
            catch
            {
                if (orgFont == null)
                {
                    font = new Font("MS UI Gothic", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
                }
                else
                {
                    font = orgFont;
                }
            }
            return font;
        }

        public static string ConvertFromFont(Font font)
        {
            FontConverter fc = new FontConverter();
            return fc.ConvertToString(font);
        }

        /// <summary>
        /// Only the exact empty string is swapped for the default family name; a null name is not
        /// replaced here.
        /// </summary>
        public static Font CreateFont(string name, float size, FontStyle style = FontStyle.Regular)
        {
            if (name == string.Empty)
            {
                name = "MS UI Gothic";
            }

            try
            {
                // If construction throws, the catch retries with the default family, keeping size
                // and style.
                return new Font(name, size, style);
            }
            catch
            {
                return new Font("MS UI Gothic", size, style);
            }
        }
    }
}
