/*
 * Holds the options for one game as plain public fields with defaults: a settings object for each
 * side, the start position and handicap, and the sound, timeout, repeat, draw, autosave and book
 * options. Nothing here checks or links the values; callers read and write each field directly.
 */
using System;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 対局の設定
    /// </summary>
    public class GameSettings
    {
        /// <summary>
        /// Each side gets its own instance, so changing one side never changes the other. Both
        /// start at 10 minutes and 30 seconds, the units GameTimer.SetTime takes.
        /// </summary>
        public PlayerSettings PlayerBlack = new PlayerSettings();
        public PlayerSettings PlayerWhite = new PlayerSettings();
        public GameStartPosition GameStartPosition = GameStartPosition.InitialPosition;
        public Handicap Handicap = Handicap.HIRATE;
        public bool UseWhiteTime;
        public bool CommentInsert = true;
        public bool EnableThknkInfo = true;
        public bool CoundDownSound = true;
        public bool DisableTimeout;
        public bool DisableSound;
        public bool RepeatPlay;
        public int NumberOfRepeatPlay = 10;
        public bool DrawPlay;
        public int NumberOfDrawPlay = 256;
        public bool AutoSave;
        public string AutoSaveFolder = string.Empty;
        public bool OneNotation;
        public bool ResultComment;
        public bool BlackUseBook;
        public bool WhiteUseBook;
        public Guid BlackBook = Guid.Empty;
        public Guid WhiteBook = Guid.Empty;
        public bool SwapPlayer;
        public bool AlwaysWakeUp;
    }

    /// <summary>
    /// 対局者の設定 (PlayerNo 0 は人間)
    /// </summary>
    public class PlayerSettings
    {
        public int PlayerNo;
        public string Player = string.Empty;
        public string Name = string.Empty;
        /// <summary>持ち時間 [分]</summary>
        public int Time = 10;
        /// <summary>秒読み [秒]</summary>
        public int Byoyomi = 30;
    }
}
