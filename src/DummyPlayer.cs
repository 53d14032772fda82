/*
 * Fills a player slot with a player that never acts. Every lifecycle and turn method returns at
 * once, Init always succeeds, and IsHumanPlayer reports false, so it looks like a non-human player
 * but never produces a move or raises an event.
 */
namespace ShogiGUI
{
    using ShogiLib;
    using System;

    /// <summary>
    /// 何もしない対局者クラス
    /// </summary>
    public class DummyPlayer : IPlayer, IDisposable
    {

        /// <summary>プレイヤーの手番</summary>
        private PlayerColor playerColor;

        public DummyPlayer(PlayerColor color)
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
        /// No move is ever produced, so a turn given to this player never ends by itself.
        /// </summary>
        public void TakeTurn(SNotation notation, GameTimer time_info)
        {
        }

        public void GoPonder(SNotation notation, GameTimer time_info)
        {
        }

        /// <summary>
        /// 人間プレイヤーかどうかを取得します。
        /// </summary>
        /// <returns>人間プレイヤーならばtrue、それ以外はfalse</returns>
        public bool IsHumanPlayer()
        {
            // False even though nothing decides its moves.
            return false;
        }

        /// <summary>
        /// 最高速で指させます。
        /// </summary>
        public void Rapid()
        {
        }

        /// <summary>
        /// インスタンスをクリアします。
        /// </summary>
        public void End()
        {
        }

        public void Dispose()
        {
        }

    }
}
