/*
 * Switches the current thread's UI culture to match a chosen language. It remembers the culture in
 * effect before the first switch, so that None, or any unlisted value, can restore it.
 */
using System.Globalization;
using System.Threading;

namespace ShogiGUI
{
    public static class Culture
    {
        public static Language Language;
        public static void Change(Language lang)
        {
            // Asking for the language already set returns at once, so the culture is not set
            // again.
            if (Language == lang)
            {
                return;
            }
            Language = lang;
            // This is captured only on the first call that gets past the early return, so it keeps
            // the thread's starting UI culture rather than one set here.
            if (info == null)
            {
                info = System.Threading.Thread.CurrentThread.CurrentUICulture;
            }
            // Only the calling thread's UI culture changes; other threads keep theirs.
            switch (lang)
            {
                case Language.None:
                    Thread.CurrentThread.CurrentUICulture = info;
                    break;

                case Language.Japanese:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja");
                    break;

                case Language.English:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                    break;

                case Language.German:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
                    break;

                case Language.Spanish:
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("es");
                    break;

                // Any other enum value falls back to the saved starting culture, the same as None.
                default:
                    Thread.CurrentThread.CurrentUICulture = info;
                    break;
            }

        }
        private static CultureInfo info;
    }
}
