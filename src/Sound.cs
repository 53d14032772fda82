/*
 * Plays the game's sound effects through SoundPlayer instances built from embedded resources when
 * the type is initialized. PlaySe picks the player for the requested effect. LoadPieceSe replaces
 * the piece sound with a file or resets it to the embedded one, and skips the work when the path
 * is unchanged.
 */
using System;
using System.Media;
using Properties = ShogiGUI.Properties;

namespace ShogiGUI
{
    public static class Sound
    {
        static SoundPlayer komaPlayer = new SoundPlayer(Properties.Resources.komaoto);
        static SoundPlayer countDown1 = new SoundPlayer(Properties.Resources.CountDown1);
        static SoundPlayer countDown2 = new SoundPlayer(Properties.Resources.CountDown2);
        static SoundPlayer countDownStart = new SoundPlayer(Properties.Resources.CountDownStart);
        static string pieceSefilename = string.Empty;
        public static void PlaySe(SeNo seno)
        {
            // RESULT uses the system asterisk sound instead of a resource; a value with no case
            // plays nothing.
            switch (seno)
            {
                case SeNo.KOMA:
                    komaPlayer.Play();
                    break;
                case SeNo.COUTDOWN_1:
                    countDown1.Play();
                    break;
                case SeNo.COUTDOWN_2:
                    countDown2.Play();
                    break;
                case SeNo.RESULT:
                    SystemSounds.Asterisk.Play(); break;
                case SeNo.COUNTDOWN_START:
                    countDownStart.Play(); break;
            }
        }
        public static void LoadPieceSe(string filename)
        {
            if (filename == pieceSefilename)
            {
                return;
            }
            if (string.IsNullOrEmpty(filename))
            {
                komaPlayer.Dispose();
                komaPlayer = new SoundPlayer(Properties.Resources.komaoto);
                pieceSefilename = string.Empty;
                return;
            }
            try
            {
                // The replacement player is built before the old one is disposed, so a failure
                // here leaves the current sound and path unchanged.
                var tmp = new SoundPlayer(filename);
                komaPlayer.Dispose();
                komaPlayer = tmp;
                pieceSefilename = filename;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
    }
}
