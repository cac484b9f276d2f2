/*
 * Holds one terminal character cell: its byte, text and background colors, and a clear-screen
 * flag.
 */
using System.IO.Ports;

namespace Alleza.util.ANSI
{
    public class ANSIChar
    {
        public byte character;
        public System.Drawing.Color fontcolor;
        public System.Drawing.Color backgroundcolor;
        public bool clearscreen;
        public ANSIChar()
        {
        }
    }
}
