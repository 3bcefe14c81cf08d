/*
 * Window that hosts a UCFormBUP in formGrid, built with the BupController returned by getInstance.
 */
using System.Windows;



namespace Sylania.Bup
{
    public partial class WFormBUP : Window
    {

        public WFormBUP()
        {
            InitializeComponent();
            var c = Controller.FaseII.BupController.getInstance();
            UCFormBUP bup = new UCFormBUP(c);
            formGrid.Children.Add(bup);
        }
    }
}
