/*
 * Holds the set of analysis engines as two lists kept at the same indexes, one of Kibitzer
 * instances and one of their settings, so every add and delete must touch both. Engines are
 * started, stopped and enabled by index or all together, and only enabled entries get a search.
 * Every engine's KibitzerEvent is passed on through one event with the original sender. Each
 * engine gets an EngineNo from a running counter, so it can still be found after deletes shift the
 * indexes.
 */
using System;
using System.Collections.Generic;
using ShogiLib;

namespace ShogiGUI
{
    public class Kibitzers
    {
        private List<Kibitzer> kibitzerCollection = new List<Kibitzer>();

        // 検討の設定
        private List<ConsiderEngineSettings> settingsCollection = new List<ConsiderEngineSettings>();

        // 定跡を使うか
        public bool OwnBook;

        // 検討中の局面
        private MoveNode analyzeNode;

        /// <summary>
        /// Starts at 1 and only grows, so EngineNo values are never reused. After adding three
        /// engines and deleting the first, the other two keep numbers 2 and 3 at indexes 0 and 1.
        /// </summary>
        private int counter = 1;

        public Kibitzers()
        {
        }

        public event EventHandler<KibitzerEventArgs> KibitzerEvent;

        /// <summary>
        /// 検討エンジン
        /// </summary>
        public Kibitzer this[int no] => kibitzerCollection[no];

        // エンジン設定
        public List<ConsiderEngineSettings> SettingsCollection => settingsCollection;

        public MoveNode AnalyzeNode => analyzeNode;

        //-------------------------------------------------------------------
        // エンジン
        //-------------------------------------------------------------------

        // クリア
        public void Clear()
        {
            foreach (var kibitzer in kibitzerCollection)
            {
                // Each engine is told to disconnect before the lists drop it.
                kibitzer.Disconnect();
            }

            kibitzerCollection.Clear();
            settingsCollection.Clear();
        }

        /// <summary>
        /// エンジン追加
        /// </summary>
        public int Add(ConsiderEngineSettings engine)
        {
            int no = EngineSelect(engine);
            // The engine definition comes from Settings.EngineList at the index EngineSelect
            // picks, so an out-of-date setting still maps to a listed engine.
            var kibitzer = new Kibitzer(counter++, engine.EngineName, Settings.EngineList[no]);
            kibitzer.KibitzerEvent +=
                new EventHandler<KibitzerEventArgs>(Kibitzer_KibitzerEvent);
            // Every added engine has threatmate search turned on.
            kibitzer.Threatmate = true;
            kibitzer.OwnBook = engine.OwnBook;
            kibitzer.MultiPv = engine.MultiPv;
            kibitzerCollection.Add(kibitzer);
            settingsCollection.Add(engine);
            // The returned index is valid only until the next Delete shifts the lists.
            return kibitzerCollection.Count - 1;
        }

        /// <summary>
        /// エンジン削除
        /// </summary>
        public void Delete(int no)
        {
            kibitzerCollection[no].Disconnect();
            kibitzerCollection.RemoveAt(no);
            settingsCollection.RemoveAt(no);
        }

        //-------------------------------------------------------------------
        // エンジンの操作
        //-------------------------------------------------------------------

        // エンジンの接続
        public void Connect()
        {
            // An exception from one engine is discarded so the remaining engines still get to
            // connect; the single-index overload lets exceptions through.
            foreach (var kibitzer in kibitzerCollection)
            {
                try
                {
                    kibitzer.Connect();
                }
                catch
                {
                }
            }
        }

        // エンジンの接続
        public void Connect(int no)
        {
            kibitzerCollection[no].Connect();
        }

        /// <summary>
        /// 探索開始
        /// </summary>
        public void Start(SNotation notation, AnalyzerTimeSetting timeSettings)
        {
            int no = 0;
            // AnalyzeNode records the current node of the position handed to the engines.
            analyzeNode = new MoveNode(notation.MoveCurrent);
            foreach (var kibitzer in kibitzerCollection)
            {
                // The settings at the same index decide whether this engine runs and whether it
                // does a mate search.
                if (settingsCollection[no].Enable)
                {
                    kibitzer.Start(notation, timeSettings, settingsCollection[no].Mate);
                }

                no++;
            }
        }

        /// <summary>
        /// 指定エンジンによる探索開始
        /// </summary>
        public void Start(int no, SNotation notation, AnalyzerTimeSetting timeSettings)
        {
            analyzeNode = new MoveNode(notation.MoveCurrent);
            if (settingsCollection[no].Enable)
            {
                kibitzerCollection[no].Start(notation, timeSettings, settingsCollection[no].Mate);
            }
        }

        /// <summary>
        /// 探索停止
        /// </summary>
        public void Stop()
        {
            foreach (var kibitzer in kibitzerCollection)
            {
                kibitzer.Stop();
            }
        }

        /// <summary>
        /// 指定エンジンによる探索停止
        /// </summary>
        public void Stop(int no)
        {
            kibitzerCollection[no].Stop();
        }

        /// <summary>
        /// 探索中か
        /// </summary>
        public bool IsAnalyzing()
        {
            bool analyzing = false;
            foreach (var kibitzer in kibitzerCollection)
            {
                if (kibitzer.IsAnalyzing())
                {
                    analyzing = true;
                    break;
                }
            }

            return analyzing;
        }

        /// <summary>
        /// エンジンの有効無効変更
        /// </summary>
        public void Enable(int no, bool enable)
        {
            // Disabling also stops that engine at once; enabling does not start it until the next
            // Start.
            settingsCollection[no].Enable = enable;
            if (!enable)
            {
                Stop(no);
            }
        }

        /// <summary>
        /// 自社定跡を使うか設定する
        /// </summary>
        public void SetOwnBook(int no, bool ownBook)
        {
            kibitzerCollection[no].OwnBook = ownBook;
        }

        /// <summary>
        /// Multi PV設定
        /// </summary>
        public void SetMultiPv(int no, int multipv)
        {
            kibitzerCollection[no].MultiPv = multipv;
        }

        private void Kibitzer_KibitzerEvent(object sender, KibitzerEventArgs e)
        {
            if (KibitzerEvent != null)
            {
                // The original sender is kept so listeners can tell which engine raised the event.
                KibitzerEvent(sender, e);
            }
        }

        // エンジン番号からエンジンをさがす
        public int EngineNoToNo(int engineno)
        {
            // Returns -1 when no engine has that number, for example after it was deleted.
            return kibitzerCollection.FindIndex(x => x.EngineNo == engineno);
        }

        // 類似エンジンを選ぶ
        private int EngineSelect(ConsiderEngineSettings engine)
        {
            // ちゃんと合っているか調べる
            if (engine.EngineNo < Settings.EngineList.Count &&
                Settings.EngineList[engine.EngineNo].Name == engine.EngineName)
            {
                return engine.EngineNo;
            }
            else
            {
                for (int i = 0; i < Settings.EngineList.Count; i++)
                {
                    if (Settings.EngineList[i].Name == engine.EngineName)
                    {
                        return i;
                    }
                }
            }

            return 0;
        }
    }
}
