using TestPatternGenerator = Alleza.CCM.RemoteTarget.TestPatternGenerator;

namespace Alleza.Remote
{
    /// <summary>
    /// A display reached through its "SYS&gt;" diagnostic shell, which drives the on-panel test
    /// pattern generators ABT, POSTLUT and PRELUT. Each call sends one shell line with spWrite,
    /// naming the generator by its enum name:
    ///   SelectTPG(source)       sends "tpg &lt;source&gt;\r", e.g. "tpg ABT\r";
    ///   TPG(source, r, g, b)    sends "tpg &lt;source&gt; &lt;r&gt; &lt;g&gt; &lt;b&gt;\r" in decimal, e.g. "tpg POSTLUT 1023 0 0\r";
    ///   GetTPGDepth(source)     sends "tpg &lt;source&gt; depth\r" and returns the first decimal number
    ///                           in the reply (the top level, e.g. 1023 for 10 bit), or 0 if there is none.
    /// </summary>
    public class Monitor : Diag
    {
        public Monitor()
        {
        }

        public void SelectTPG(TestPatternGenerator source)
        {
            spWrite("tpg " + source.ToString() + "\r");
        }

        public void TPG(TestPatternGenerator source, ushort r, ushort g, ushort b)
        {
            spWrite("tpg " + source.ToString() + " " + r.ToString() + " " + g.ToString() + " " + b.ToString() + "\r");
        }

        /// <summary>
        /// The depth follows the panel (6, 8 or 10 bit), so it is asked from the shell. The echoed
        /// command line holds no number, so the first number found is the answer.
        /// </summary>
        public int GetTPGDepth(TestPatternGenerator source)
        {
            int r = 0;
            string reply = spWrite("tpg " + source.ToString() + " depth\r");
            foreach (string str in reply.Split(new char[] { ' ', '\r', '\n', '\t' }))
            {
                if (int.TryParse(str, out r))
                    break;
            }
            return r;
        }
    }
}
