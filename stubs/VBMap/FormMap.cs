// Stand-in for VBMap.FormMap, an outside map viewer: it shows the address it is given as text instead of a map.
using System.Windows.Forms;

namespace VBMap
{
    public class FormMap : Form
    {
        public string Ubicacion
        {
            get { return Text; }
            set { Text = value; Controls.Add(new Label { Text = value, Dock = DockStyle.Fill }); }
        }
    }
}
