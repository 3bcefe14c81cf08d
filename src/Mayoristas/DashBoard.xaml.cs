/*
 * Window whose ribbon tabs choose which product list fills mainGrid: tab 0 shows the general
 * provider list, and tabs 1 to 3 share one UCChildListaProductos that is pointed at mayorista ids
 * 2, 3 and 4. The controllers and both child lists are created in the Loaded handler, so
 * everything else here relies on Loaded having run. Import buttons pick a file, empty the matching
 * grid, call the controller's importar and then force a reload. Configuration, price-change and
 * product-add buttons read a mayorista id from their Tag, open a modal window and call update on
 * the controller when it succeeds.
 */
using Controller.FaseII;
using Sylania.Alta;
using Sylania.CambioPrecio;
using Microsoft.Win32;
using Model.Entities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Mayoristas
{
  /// <summary>
  /// Interaction logic for Dashboard.xaml
  /// </summary>
  public partial class Dashboard : Window
  {
    /// <summary>
    /// Ribbon tab indexes; each id sent to a controller is index + 1, so General is id 1 and the
    /// mayorista tabs are ids 2, 3 and 4.
    /// </summary>
    int INDEX_GENERAL = 0;
    int INDEX_MAYORISTA1 = 1;
    int INDEX_MAYORISTA2 = 2;
    int INDEX_MAYORISTA3 = 3;

    private MayoristasController mayoristaController;
    private MayoristasProveedorController proveedorController;
    private UCChildListaProductosProveedor ucChildListaGeneral;
    /// <summary>
    /// One instance serves all three mayorista tabs; only its MayoristaId changes between them.
    /// </summary>
    private UCChildListaProductos ucChildListaMayorista;

    public Dashboard()
    {
      try
      {
        InitializeComponent();

        // The controllers and child lists are built in Loaded rather than here; an exception in
        // InitializeComponent is shown and the Loaded handler is never attached.
        Loaded += Dashboard_Loaded;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.ToString());
      }
    }

    private void Dashboard_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        // Subscribed here because refreshDataGrid uses the child lists created a few lines below.
        this.Ribbon.SelectionChanged += Ribbon_SelectionChanged;

        this.mayoristaController = MayoristasController.getInstance();
        this.proveedorController = MayoristasProveedorController.getInstance();

        ucChildListaMayorista = new UCChildListaProductos(mayoristaController);
        ucChildListaGeneral = new UCChildListaProductosProveedor(proveedorController);

        // Shows the General tab's list first, matching tab index 0.
        this.refreshDataGrid(0);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
      }
    }

    private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        var selectedIndex = this.Ribbon.SelectedIndex;
        this.refreshDataGrid(selectedIndex);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
      }
    }

    /// <summary>
    /// Each branch sets MayoristaId and Loading before Refresh, because UCChildListaProductos
    /// reloads only when Loading is true or the call is forced. Example: index 2 sets MayoristaId 3
    /// on the shared mayorista list. An index outside 0 to 3 matches no branch and leaves mainGrid
    /// unchanged.
    /// </summary>
    private void refreshDataGrid(int index)
    {
      if (index == INDEX_GENERAL)
      {
        ucChildListaGeneral.MayoristaId = (INDEX_GENERAL + 1);
        ucChildListaGeneral.Loading = true;
        ucChildListaGeneral.Refresh();
        this.addChildToMainGrid(ucChildListaGeneral);
      }
      if (index == INDEX_MAYORISTA1)
      {
        ucChildListaMayorista.MayoristaId = (INDEX_MAYORISTA1 + 1);
        ucChildListaMayorista.Loading = true;
        ucChildListaMayorista.Refresh();
        this.addChildToMainGrid(ucChildListaMayorista);
      }
      if (index == INDEX_MAYORISTA2)
      {
        ucChildListaMayorista.MayoristaId = (INDEX_MAYORISTA2 + 1);
        ucChildListaMayorista.Loading = true;
        ucChildListaMayorista.Refresh();
        this.addChildToMainGrid(ucChildListaMayorista);
      }
      if (index == INDEX_MAYORISTA3)
      {
        ucChildListaMayorista.MayoristaId = (INDEX_MAYORISTA3 + 1);
        ucChildListaMayorista.Loading = true;
        ucChildListaMayorista.Refresh();
        this.addChildToMainGrid(ucChildListaMayorista);
      }
    }

    private void addChildToMainGrid(UserControl ucChild)
    {
      // Clearing first keeps at most one child list in mainGrid; a null argument leaves it empty.
      this.mainGrid.Children.Clear();
      if (ucChild != null)
      {
        this.mainGrid.Children.Add(ucChild);
      }
    }

    private void btnImportar_Click(object sender, RoutedEventArgs e)
    {
      importarProductosProveedor(INDEX_GENERAL + 1);
      // The forced Refresh runs even when the file dialog was cancelled or the import failed.
      ucChildListaGeneral.Refresh(true);
    }

    private void btnImportarM1_Click(object sender, RoutedEventArgs e)
    {
      importarProductosMayoristas(INDEX_MAYORISTA1 + 1);
      // The mayorista list reloads with its current MayoristaId, which is whatever the last tab
      // selection set.
      ucChildListaMayorista.Refresh(true);
    }

    private void btnImportarM2_Click(object sender, RoutedEventArgs e)
    {
      importarProductosMayoristas(INDEX_MAYORISTA2 + 1);
      ucChildListaMayorista.Refresh(true);
    }

    private void btnImportarM3_Click(object sender, RoutedEventArgs e)
    {
      importarProductosMayoristas(INDEX_MAYORISTA3 + 1);
      ucChildListaMayorista.Refresh(true);
    }

    private void btnConfiguracion_Click(object sender, RoutedEventArgs e)
    {
      var sd = sender as Button;
      int mayoristaId = int.MinValue;
      // The button's Tag holds the mayorista id as text.
      int.TryParse(sd.Tag.ToString(), out mayoristaId);
      if (mayoristaId != int.MinValue)
      {
        var mayorista = mayoristaController.getMayoristaBy(mayoristaId);
        // The dialog gets this object as its DataContext, and update saves this same instance when
        // the user accepts.
        var dialog = new DialogMayorista(mayorista);
        dialog.Owner = Window.GetWindow(this);
        var response = dialog.ShowDialog();
        if (response == true)
        {
          var result = mayoristaController.update(mayorista);
          if (result)
          {
            MessageBox.Show("Los cambios han sido guardados con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
          }
          else
          {
            MessageBox.Show("Error al guardar.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
          }
        }
      }
    }

    private void btnCambioPrecio_Click(object sender, RoutedEventArgs e)
    {
      var sd = sender as Button;
      int mayoristaId = int.MinValue;
      int.TryParse(sd.Tag.ToString(), out mayoristaId);
      if (mayoristaId != int.MinValue)
      {
        var productos = this.mayoristaController.getProductosBy(mayoristaId);
        var mayorista = this.mayoristaController.getMayoristaBy(mayoristaId);
        var cambioPrecio = new CambioPrecio.CambioPrecio();
        cambioPrecio.Owner = Window.GetWindow(this);
        // Each product becomes a code and price pair, giving the price-change window its starting
        // values.
        cambioPrecio.ProductosDefault = productos.Select(p => new CodigoPrecio { CVE_ART = p.CVE_ART, PRECIO = p.PRECIO }).ToList();
        cambioPrecio.ShowDialog();
        // Success is read after the modal window closes; the mayorista is updated only then, and
        // the result of update is not checked.
        if (cambioPrecio.Success)
        {
          this.mayoristaController.update(mayorista);
        }
      }
    }

    private void btnAltaProducto_Click(object sender, RoutedEventArgs e)
    {
      var sd = sender as Button;
      int mayoristaId = int.MinValue;
      int.TryParse(sd.Tag.ToString(), out mayoristaId);
      if (mayoristaId != int.MinValue)
      {
        var productos = this.mayoristaController.getProductosBy(mayoristaId);
        var mayorista = this.mayoristaController.getMayoristaBy(mayoristaId);
        var alta = new AltaFormDataGrid();
        alta.Owner = Window.GetWindow(this);
        // Each product becomes a code and price pair, given to the product-add window as its
        // default codes.
        alta.CodigosDefault = productos.Select(p => new CodigoPrecio { CVE_ART = p.CVE_ART, PRECIO = p.PRECIO }).ToList();
        alta.ShowDialog();
        if (alta.Success)
        {
          this.mayoristaController.update(mayorista);
        }
      }
    }


    private void importarProductosMayoristas(int mayoristaId)
    {
      string pathFile = "";
      try
      {
        if (selectFile(out pathFile))
        {
          // The grid is emptied before importing; the caller's Refresh(true) fills it again
          // afterwards.
          this.ucChildListaMayorista.datagridProductos.ItemsSource = null;
          this.ucChildListaMayorista.datagridProductos.Items.Refresh();
          // importar reports success as a bool; any exception is caught below and shown as its
          // full text.
          var response = mayoristaController.importar(mayoristaId, pathFile);
          if (response)
          {
            MessageBox.Show("Importación realizada con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
          }
          else
          {
            MessageBox.Show("Error al realizar la Importación realizada con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString(), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    private void importarProductosProveedor(int mayoristaId)
    {
      string pathFile = "";
      try
      {
        if (selectFile(out pathFile))
        {
          // Same flow as importarProductosMayoristas, but it uses the provider controller and the
          // general list.
          this.ucChildListaGeneral.datagridProductos.ItemsSource = null;
          this.ucChildListaGeneral.datagridProductos.Items.Refresh();
          var response = proveedorController.importar(mayoristaId, pathFile);
          if (response)
          {
            MessageBox.Show("Importación realizada con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
          }
          else
          {
            MessageBox.Show("Error al realizar la Importación realizada con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString(), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Returns true only when the user confirms the dialog; pathFile is assigned in both cases, and
    /// the dialog is owned by this window.
    /// </summary>
    private bool selectFile(out string pathFile)
    {
      bool result = false;
      System.Windows.Window wnd = Window.GetWindow(this);
      var openFileDialog = new Microsoft.Win32.OpenFileDialog();
      openFileDialog.DefaultExt = "";
      result = openFileDialog.ShowDialog(wnd) == true;
      pathFile = openFileDialog.FileName;
      return result;
    }
  }
}
