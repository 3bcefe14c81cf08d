using System.Windows;
using System.Windows.Controls;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for Zentedor.xaml
    /// </summary>
    public partial class Zentedor : Window
    {
        /// <summary>
        /// Contains only the component setup from its markup.
        /// </summary>
        public Zentedor()
        {
            InitializeComponent();
        }
    }
}
