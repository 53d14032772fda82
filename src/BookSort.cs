/*
 * Sort orders for the book move list: by games or rate, up or down.
 */
namespace ShogiGUI
{
    /// <summary>
    /// 定跡手一覧の並び順
    /// </summary>
    public enum BookSort
    {
        None,
        GamesAscending,
        GamesDescending,
        RateAscending,
        RateDescending,
    }
}
