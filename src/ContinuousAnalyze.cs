/*
 * Runs batch analysis over a folder of game records. Start walks the files, loads each one into
 * the game's Notation and raises LoadFileEvent. It then starts the analyzer and waits on a
 * semaphore until the game reports AnalyzeEnd or Stop. While Start runs it is subscribed to
 * GameEvent, and game_GameEvent turns those two events into AnalizeEnd or Stop, which release the
 * wait. Stop also sets the cancel flag, so the loop returns without saving the file in progress;
 * otherwise SaveKifu writes the analyzed notation out.
 */
using ShogiLib;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ShogiGUI
{
    public class ContinuousAnalyze : IDisposable
    {
        /// <summary>
        /// Starts at zero with a maximum of one, so the WaitAsync in Start blocks until AnalizeEnd
        /// or Stop releases it for the current file.
        /// </summary>
        private SemaphoreSlim waitSem;
        private bool cancel;
        public event EventHandler<LoadFileEventArgs> LoadFileEvent;
        private Game game;

        public ContinuousAnalyze()
        {
            waitSem = new SemaphoreSlim(0, 1);
        }

        public bool IsCancel
        {
            get{ return this.cancel; }
        }

        public async Task Start(Game game, string folderName, bool subFolder)
        {
            this.game = game;
            this.game.GameEvent += game_GameEvent;

            try
            {
                var kifuFiles = new KifuFiles();
                foreach (string filename in kifuFiles.Files(folderName, subFolder))
                {
                    // A NotationException while loading, analyzing or saving skips only this file
                    // and the loop moves on. Any other exception leaves Start through the outer
                    // catch.
                    try
                    {
                        var enc = LoadKifu(filename);
                        OnLoadFileEvent(new LoadFileEventArgs(filename, enc));
                        await game.AnalyzerStart(Settings.AnalyzerSettings.EngineNo, true);
                        await waitSem.WaitAsync();

                        // Checked after the wait, so a Stop during analysis ends the batch before
                        // the current file is saved.
                        if (cancel)
                        {
                            return;
                        }
                        SaveKifu(filename);
                    }
                    catch(NotationException)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Unsubscribing in finally means later game events no longer release the
                // semaphore. This holds after a normal end, after cancellation and after an
                // exception.
                this.game.GameEvent -= game_GameEvent;
            }
        }

        public void AnalizeEnd()
        {
            waitSem.Release();
        }

        public void Stop()
        {
            cancel = true;
            waitSem.Release();
        }

        public void Dispose()
        {
            if (waitSem != null)
            {
                waitSem.Dispose();
                waitSem = null;
            }
        }
        /// <summary>
        /// Picks the output name and encoding from the extension. An extension whose last character
        /// is 'u' (for example .kifu) gives a .kifu file in UTF-8. Any other gives .kif in
        /// Shift-JIS (code page 932), so a loaded x.csa is saved as x.kif.
        /// </summary>
        public void SaveKifu(string filename)
        {
            var ext = System.IO.Path.GetExtension(filename);

            if ((ext != "kif") && (ext != "kifu"))
            {
                if (ext.Length > 0 && (ext[ext.Length - 1] == 'u'))
                {
                    filename = System.IO.Path.ChangeExtension(filename, "kifu");
                }
                else
                {
                    filename = System.IO.Path.ChangeExtension(filename, "kif");
                }
            }

            try
            {
                var kifu = new ShogiLib.Kifu(false);
                System.Text.Encoding enc;

                // Tests the original extension, so the encoding matches the name chosen above.
                if (ext.Length > 0 && ext[ext.Length - 1] == 'u')
                {
                    enc = System.Text.Encoding.UTF8;
                }
                else
                {
                    enc = System.Text.Encoding.GetEncoding(932);
                }
                kifu.Save(game.Notation, filename, enc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Files ending in .csa (any case) go to the CSA reader, and the returned encoding stays at
        /// the Shift-JIS default. Other files go to the KIF reader, in UTF-8 when the extension
        /// ends in 'u' and in Shift-JIS otherwise. Start reports the returned encoding in
        /// LoadFileEventArgs.
        /// </summary>
        public System.Text.Encoding LoadKifu(string filename)
        {
            Encoding encoding = Encoding.GetEncoding(932); //Shift-JIS

            try
            {
                string extension = System.IO.Path.GetExtension(filename).ToLower();

                if (extension.ToLower() == ".csa")
                {
                    ShogiLib.Csa csa = new ShogiLib.Csa();
                    csa.Load(game.Notation, filename);
                }
                else
                {
                    var kifu = new ShogiLib.Kifu(false);
                    if (extension.Length > 0 && extension[extension.Length - 1] == 'u')
                    {
                        encoding = Encoding.UTF8;
                    }
                    else
                    {
                        encoding = Encoding.GetEncoding(932);
                    }

                    kifu.Load(game.Notation, filename, encoding);
                }
            }  
            catch (Exception ex)
            {
                throw ex;
            }

            return encoding;
        }

        private void OnLoadFileEvent(LoadFileEventArgs e)
        {
            LoadFileEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Runs on whichever thread raises GameEvent; any other event id is ignored.
        /// </summary>
        private void game_GameEvent(object sender, GameEventArgs e)
        {
            if(e.EventId== GameEventId.AnalyzeEnd)
            {
                AnalizeEnd();
            }
            else if(e.EventId == GameEventId.Stop)
            {
                Stop();
            }
        }
    }

    public class LoadFileEventArgs : EventArgs
    {
        public LoadFileEventArgs(string filename, System.Text.Encoding enc)
        {
            Filename = filename;
            Encoding = enc;
        }
        public string Filename { get; set; }
        public System.Text.Encoding Encoding { get; set; }
    }
}
