/*
 * Declares the enums shared by the game, hint, kibitzer and engine-info code, the best-move event
 * delegate and the IPlayer interface. Several enums give one value two names, so either name can
 * be used for it. IPlayer.TakeTurn and GoPonder receive the live GameTimer rather than a snapshot,
 * so remaining times read from it include the running turn's elapsed time.
 */
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// ゲームの動作モード (既定値は入力中)
    /// </summary>
    public enum GameMode
    {
        INPUT,
        /// <summary>
        /// An alias with the same value 0 as INPUT. A default GameMode equals both, and a switch
        /// cannot list them as separate cases.
        /// </summary>
        NONE = INPUT,
        PLAY,
        CONSIDER,
        ANALYZER,
    }

    /// <summary>
    /// Game.GameEvent の種類
    /// </summary>
    public enum GameEventId
    {
        StateChanged,
        NotationChanged,
        Moved,
        TakeTurn,
        Delay,
        GameOver,
        RepeatNext,
        RepeatEnd,
        BlackInformationReceived,
        WhiteInformationReceived,
        HintInfoChange,
        CheckMate,
        AnalyzeUpdateInfo,
        AnalyzeEnd,
        Stop,
    }

    /// <summary>
    /// 対局の開始局面
    /// </summary>
    public enum GameStartPosition
    {
        InitialPosition,
        /// <summary>
        /// Also 0, the value GameSettings.GameStartPosition starts with.
        /// </summary>
        STARTPOS = InitialPosition,
        NowPosition,
        /// <summary>
        /// NowPosition and CurrentPositionKeep are both 1, so converting the value to a string may
        /// yield either name.
        /// </summary>
        CurrentPositionKeep = NowPosition,
    }

    /// <summary>
    /// ヒントの種類
    /// </summary>
    public enum HintMode
    {
        Hint,
        CheckMate,
        /// <summary>
        /// Shares CheckMate's value 1, so comparisons treat the two names as one mode.
        /// </summary>
        Mate = CheckMate,
    }

    public enum KibitzerEventId
    {
        Connected,
        Disconnected,
        Info,
        BestMove,
        CheckMate,
    }

    /// <summary>
    /// 評価値の種類 (lowerbound = FAIL_HIGH, upperbound = FAIL_LOW)
    /// </summary>
    public enum ThinkInfoScoreFlag
    {
        NONE,
        FAIL_HIGH,
        FAIL_LOW,
    }

    /// <summary>
    /// 詰み探索の結果
    /// </summary>
    public enum ThinkInfoCheckMate
    {
        NONE,
        MATE,
        NOMATE,
        NOT_SUPPORTED,
        TIMEOUT,
        THREAT_MATE,
    }

    /// <summary>
    /// その対局者から見た対局結果 (USIGameResult と同じ値)
    /// </summary>
    public enum PlayerResult
    {
        Win,
        Lose,
        Draw,
    }

    public delegate void PlayerBestMoveEventHandler(object sender, PlayerMakeMoveEventArgs e);

    /// <summary>
    /// 対局者 (人間・エンジン・何もしない対局者)
    /// </summary>
    public interface IPlayer
    {
        bool Init();

        void GameStart();

        void GameStop();

        void GameOver(PlayerResult result);

        /// <summary>
        /// 手番が来た。指し手は BestMoveEvent などで返す
        /// </summary>
        void TakeTurn(SNotation notation, GameTimer time_info);

        /// <summary>
        /// 相手の手番の間の先読み
        /// </summary>
        void GoPonder(SNotation notation, GameTimer time_info);

        bool IsHumanPlayer();

        void Rapid();

        void End();

        void Dispose();
    }
}
