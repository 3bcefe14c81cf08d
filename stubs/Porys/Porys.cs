// Stand-in for the Porys accounting program (DiezFenix.Porys), an outside WPF program that HostPorys hosts: it keeps
// the company it was started for and shows a plain panel in its place.
using System.Windows.Controls;

namespace DiezFenix.Porys.DataAccess
{
    public static class Globals
    {
        public static int Empresa { get; private set; }

        public static void Init(int empresa)
        {
            Empresa = empresa;
        }
    }
}

namespace DiezFenix.Porys.UI
{
    public class usrCtrlMain : UserControl
    {
        public void Load()
        {
            Content = new TextBlock { Text = "Contabilidad Porys - empresa " + DataAccess.Globals.Empresa };
        }
    }
}
