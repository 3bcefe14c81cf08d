/*
 * Modal editor that shows a Mayorista through data binding; setting DialogResult closes it, so
 * ShowDialog returns true for Aceptar and false for Cancelar.
 */
using Model.Entities;
using System.Windows;

namespace Sylania.Mayoristas
{
  /// <summary>
  /// Interaction logic for DialogMayorista.xaml
  /// </summary>
  public partial class DialogMayorista : Window
  {
    public DialogMayorista(Mayorista mayorista)
    {
      InitializeComponent();
      this.DataContext = mayorista;
    }

    private void btnAceptar_Click(object sender, RoutedEventArgs e)
    {
      this.DialogResult = true;
    }

    private void btnCancelar_Click(object sender, RoutedEventArgs e)
    {
      this.DialogResult = false;
    }
  }
}
