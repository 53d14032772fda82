/*
 * Bundles three optional search limits (time, nodes, depth) that are set once through the
 * constructor, where null leaves a limit without a value.
 */
using System.Windows.Forms;

namespace ShogiGUI
{
    public class AnalyzerTimeSetting
    {
        public long? Time;
        public long? Nodes;
        public long? Depth;

        public AnalyzerTimeSetting(long? time, long? nodes, long? depth)
        {
            Time = time;
            Nodes = nodes;
            Depth = depth;
        }
    }
}
