/*
 * User control that lists one mayorista's products in datagridProductos. It loads them from
 * MayoristasController on a background task and keeps them in cache for search. The owner sets
 * MayoristaId and Loading, then calls Refresh. Once the grid is filled, Loading goes back to false
 * and PropertyChanged is raised.
 */
using Controller.FaseII;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Sylania.Mayoristas
{
  /// <summary>
  /// Interaction logic for UCChildListaProductos.xaml
  /// </summary>
  public partial class UCChildListaProductos : System.Windows.Controls.UserControl, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    private MayoristasController controller;
       
    /// <summary>
    /// Starts true, so the first Refresh queries the controller without being forced.
    /// </summary>
    private bool loading = true;

    public List<MayoristaProducto> cache;

    public UCChildListaProductos(MayoristasController controller)
    {
      InitializeComponent();

      this.controller = controller;

      this.Loaded += UCListaProductos_Loaded;

    }

    private void UCListaProductos_Loaded(object sender, RoutedEventArgs e)
    {
      this.DataContext = this;      
    }

    public void Refresh(bool forzar = false)
    {
      if (this.Loading || forzar)
      {
        // The scheduler is taken from the calling thread, so Refresh must be called on the UI
        // thread; the continuation then updates the grid there.
        TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        var productos = new List<MayoristaProducto>();
        var task = Task.Factory.StartNew(() => {
          productos = controller.getProductosBy(this.MayoristaId).ToList();
          Thread.Sleep(1000);
        }).ContinueWith(prevTask =>
        {
          // A fault is only reported, and the steps below still run with the empty list, so the
          // grid is cleared and Loading is reset.
          if (prevTask.IsFaulted)
          {
            MessageBox.Show(prevTask.Exception.GetBaseException().Message);
          }
          cache = productos;
          datagridProductos.ItemsSource = cache;
          Loading = false;
        }, uiScheduler);  
      }    
    }

    public void notify(string propName)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
      }
    }

    public void search(string txtSearch)
    {
      var term = txtSearch;
      if (term!="")
      {
        // Case-sensitive substring match on CVE_ART over the last list loaded by Refresh; an empty
        // term shows a copy of the whole cache.
        var results = cache.Where(c => c.CVE_ART.Contains(term));
        datagridProductos.ItemsSource = results.ToList();
      }
      else
      {
        datagridProductos.ItemsSource = this.cache.ToList();
      }
    }

    public bool Loading
    {
      get
      {
        return this.loading;
      }
      set
      {
        // PropertyChanged is raised only when the value actually changes.
        if (value != loading)
        {
          loading = value;
          notify("Loading");
        }
      }
    }

    public Int32 MayoristaId { get; set; }
  }
}
