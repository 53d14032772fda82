/*
 * Holds one registered book's file path and the thresholds for playing from it. Static helpers
 * look entries up by Id in a list and test a book state or move against the thresholds. Rate and
 * weight thresholds are kept in units of 1/10000.
 */
using System;
using System.Collections.Generic;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 登録した定跡と定跡指しの条件
    /// </summary>
    public class BookInfo
    {
        /// <summary>
        /// Each new entry gets a fresh Id; the copy constructor and Set overwrite it, so a copy
        /// shares its source's Id.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        /// <summary>定跡ファイル(.sbk)のパス</summary>
        public string Path { get; set; } = string.Empty;
        /// <summary>この手数未満で定跡を使う</summary>
        public int Moves { get; set; } = 30;
        /// <summary>最低対局数</summary>
        public int MinimalGames { get; set; }
        /// <summary>手番側の最低勝ち数</summary>
        public int MinimalWonGrames { get; set; }
        /// <summary>最低勝率(1/10000単位)</summary>
        public int MinimalWP { get; set; }
        /// <summary>最低重み(重みの合計の1/10000単位)</summary>
        public int MinimalWeight { get; set; }

        public BookInfo()
        {
        }

        public BookInfo(BookInfo src)
        {
            Set(src);
        }

        /// <summary>
        /// 内容をコピーします
        /// </summary>
        public void Set(BookInfo src)
        {
            Id = src.Id;
            Name = src.Name;
            Path = src.Path;
            Moves = src.Moves;
            MinimalGames = src.MinimalGames;
            MinimalWonGrames = src.MinimalWonGrames;
            MinimalWP = src.MinimalWP;
            MinimalWeight = src.MinimalWeight;
        }

        /// <summary>
        /// Idの定跡を取得します。無ければnull
        /// </summary>
        public static BookInfo Get(List<BookInfo> list, Guid id)
        {
            return list.Find(info => info.Id == id);
        }

        /// <summary>
        /// Idの定跡の番号を取得します。無ければ-1
        /// </summary>
        public static int GetIndex(List<BookInfo> list, Guid id)
        {
            return list.FindIndex(info => info.Id == id);
        }

        /// <summary>
        /// 局面が定跡指しの条件(対局数、手番側の勝ち数と勝率)を満たすか。infoがnullなら条件なし
        /// </summary>
        public static bool IsActiveState(BookInfo info, SBookState state, PlayerColor turn)
        {
            if (info == null)
                return true;
            if (state == null || state.Games < info.MinimalGames)
                return false;
            int won = (turn == PlayerColor.Black) ? state.WonBlack : state.WonWhite;
            // The win rate is compared in integer 1/10000 units: 7 wins of 10 games gives 7 *
            // 10000 / 10 = 7000, which passes a MinimalWP of 6000. With zero games, only the won
            // count is checked.
            return won >= info.MinimalWonGrames && (state.Games == 0 || won * 10000 / state.Games >= info.MinimalWP);
        }

        /// <summary>
        /// 指し手の重みが条件を満たすか。infoがnullなら条件なし
        /// </summary>
        public static bool IsActiveMove(BookInfo info, SBookMove move, int weightSum)
        {
            // The minimum weight is a share of weightSum with integer division, e.g. MinimalWeight
            // 500 (5%) and weightSum 300 give 500 * 300 / 10000 = 15.
            return info == null || move.Weight >= info.MinimalWeight * weightSum / 10000;
        }
    }
}
