/*
 * A window whose code only loads its XAML layout through InitializeComponent, with no logic of its
 * own.
 */
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for DialogColoresPorDepartamento.xaml
    /// </summary>
    public partial class DialogColoresPorDepartamento : Window
    {
        public DialogColoresPorDepartamento()
        {
            InitializeComponent();
        }
    }
}
