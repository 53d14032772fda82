/*
 * Formats a nodes-per-second count as a short string with a unit suffix.
 */
namespace ShogiGUI
{
    internal static class DispUtil
    {
        internal static string NpsToSting(int nps)
        {
            string npsStr = string.Empty;
            // Integer division truncates, so 9999 gives 9999N/sec, 12345 gives 12kN/sec and
            // 25000000 gives 25mN/sec.
            if (nps < 10000)
            {
                npsStr = $"{nps}N/sec";
            }
            else if (nps < 10000000)
            {
                npsStr = $"{nps / 1000}kN/sec";
            }
            else
            {
                npsStr = $"{nps / 1000 / 1000}mN/sec";
            }
            return npsStr;
        }
    }
}
