/*
 * Checks that Culture.Change switches both WinForms form texts and Properties.Resources strings.
 * Open switches the culture and then reads one resource string and, from a new CheckMateSetupForm,
 * its title, a group box caption and the OK button bounds. Each test sets Language.None again in
 * finally, so the default culture holds afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 表示言語 (Culture.Change) とリソース: 英語・ドイツ語・スペイン語はサテライト (*.en.resx 等)、日本語は中立リソース
    /// </summary>
    public class LanguageTests
    {
        private static (string Title, string Group, Rectangle Ok, string Black) Open(Language lang)
        {
            Culture.Change(lang);
            using (var form = new CheckMateSetupForm())
            {
                // Find with true searches nested controls. Index 0 throws if the name is absent.
                return (form.Text, form.Controls.Find("groupBox2", true)[0].Text,
                    form.Controls.Find("okButton", true)[0].Bounds, Properties.Resources.Black_Text);
            }
        }

        [Fact]
        public void FormTextsAndResourceStrings_FollowTheChosenCulture()
        {
            try
            {
                var en = Open(Language.English);
                var ja = Open(Language.Japanese);

                Assert.Equal(("Mate Search Settings", "Search time", "Black"), (en.Title, en.Group, en.Black));
                Assert.Equal(("詰み探索の設定", "探索時間", "先手"), (ja.Title, ja.Group, ja.Black));
                // the English file holds texts only: the layout comes from the neutral file
                Assert.Equal(new Rectangle(182, 190, 80, 26), ja.Ok);
                // The same bounds in both cultures show that the English satellite changes no
                // layout.
                Assert.Equal(ja.Ok, en.Ok);
            }
            finally
            {
                Culture.Change(Language.None);
            }
        }

        [Theory]
        [InlineData(Language.German, "Schwarz", "&Datei")]
        [InlineData(Language.Spanish, "Negras", "&Archivo")]
        public void GermanAndSpanishTextsComeFromTheirSatellites(Language language, string black, string file)
        {
            try
            {
                Culture.Change(language);
                using (var form = new Form1())
                {
                    // fileMenuItem is private, so it is read by reflection from the new Form1.
                    Assert.Equal((black, file), (Properties.Resources.Black_Text, ((ToolStripMenuItem)typeof(Form1).GetField("fileMenuItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form)).Text));
                }
            }
            finally
            {
                Culture.Change(Language.None);
            }
        }
    }
}
