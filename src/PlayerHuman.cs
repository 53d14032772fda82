/*
 * Defines the move event arguments and a human player. PlayerMakeMoveEventArgs carries a chosen
 * move together with the predicted reply, or null when there is none. HumanPlayer satisfies the
 * player and dispose contracts with no-op lifecycle methods, starts no search and raises no move
 * event, and reports true from IsHumanPlayer so it can be told apart from engine players.
 */
namespace ShogiGUI
{
    using System;
    using ShogiLib;

    /// <summary>
    /// プレイヤー情報の指し手イベントの引数を表します。
    /// </summary>
    public class PlayerMakeMoveEventArgs : EventArgs
    {

        /// <summary>
        /// The move being played; for an engine reply the move type may also mark resignation, a
        /// win claim or a pass instead of a board move.
        /// </summary>
        public MoveData MoveData;
        /// <summary>
        /// Predicted reply; null when none was given, as for book moves.
        /// </summary>
        public MoveData Ponder;

        /// <summary>
        /// 指し手と予測手を指定して、プレイヤー情報の指し手イベントの引数のインスタンスを生成します。
        /// </summary>
        /// <param name="moveData">指し手</param>
        /// <param name="ponder">予測手</param>
        public PlayerMakeMoveEventArgs(MoveData moveData, MoveData ponder)
        {
            this.MoveData = moveData;
            this.Ponder = ponder;
        }

    }

    /// <summary>
    /// 人間プレイヤーを表わす対局者クラス
    /// </summary>
    public class HumanPlayer : IPlayer, IDisposable
    {

        /// <summary>プレイヤーの手番</summary>
        private PlayerColor playerColor;

        public HumanPlayer(PlayerColor color)
        {
            this.playerColor = color;
        }

        public bool Init()
        {
            return true;
        }

        public void GameStart()
        {
            return;
        }

        public void GameStop()
        {
            return;
        }

        public void GameOver(PlayerResult result)
        {
            return;
        }

        /// <summary>
        /// Empty: no search is started and no move is produced from here.
        /// </summary>
        public void TakeTurn(SNotation notation, GameTimer time_info)
        {
        }

        /// <summary>
        /// Nothing is predicted, so there is nothing to ponder.
        /// </summary>
        public void GoPonder(SNotation notation, GameTimer time_info)
        {
        }

        /// <summary>
        /// 人間プレイヤーかどうかを取得します。
        /// </summary>
        /// <returns>人間プレイヤーならばtrue、それ以外はfalse</returns>
        public bool IsHumanPlayer()
        {
            return true;
        }

        public void Rapid()
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }

    }
}
