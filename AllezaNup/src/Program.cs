using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Net.Sockets;

namespace Alleza.Nup {
    static class Program {
        enum AppModes { Selrerex, Velvito, Dorvanex, Advanced, BCI, Sony, Dravonix, Ixrino, Engineer = 0xFF };

        [STAThread]
        static void Main(System.String[] args) {
            String xmlFile = null;  // Backup Image 일 경우, 사용함.

            // With no arguments the program exits without opening any window.
            if (args.Length == 0)
                return;

            // The first argument is split on '-' and newlines, and the second piece is read as a
            // byte. For example "-2" gives 2, Dorvanex, and "-255" gives Engineer. A missing piece
            // or a value over 255 throws.
            var splitedLine = args[0].Split(new Char[] { '\n', '-', '\r' });
            AppModes mode = (AppModes)Convert.ToByte(splitedLine[1]);

            if (args.Length > 1) {
                // The second argument is split on '/', and the piece after the first '/' becomes
                // the XML file name, for example "/backup.xml".
                splitedLine = args[1].Split(new Char[] { '\n', '/', '\r' });
                xmlFile = splitedLine[1];
            }

            // main functions
            switch (mode) {
                case AppModes.Selrerex: Application.Run(new FormSelrerex(xmlFile)); break;
                case AppModes.Velvito:  Application.Run(new FormVelvito(xmlFile));  break;
                case AppModes.Dorvanex:   Application.Run(new FormDorvanex(xmlFile));   break;
                case AppModes.Advanced:  Application.Run(new FormAdvance(xmlFile));   break;
                case AppModes.BCI:       Application.Run(new FormRalrerio(xmlFile));    break;
                case AppModes.Dravonix:     Application.Run(new FormDravonix(xmlFile));     break;
                case AppModes.Ixrino:   Application.Run(new FormIxrino(xmlFile));   break;
                case AppModes.Sony:      Application.Run(new FormSony(xmlFile));      break;
                // Visual styles are enabled only for the Engineer window.
                case AppModes.Engineer:  {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(true);
                        Application.Run(new FormIDEMDIParent());
                    }
                    break;
            }
        }
    }
}
