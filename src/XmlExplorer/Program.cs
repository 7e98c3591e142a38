using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace XmlExplorer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // The asset values are parsed after swapping '.' for ',', as under the culture the
            // code was written for.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new XmlExplorer());
        }
    }
}
