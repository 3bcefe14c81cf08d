/*
 * Shows a company settings window. On load it fetches one configuration object through
 * ConfiguracionController and hands that same object to six settings panels placed in named grids.
 * On Aceptar it sends that object back through update. Every panel holds the instance that update
 * later receives. Either button closes the window.
 */
using System;
using System.Windows;
using Controller;
using Model.Concrete;


namespace Sylania.Configuracion
{
    /// <summary>
    /// Interaction logic for Configuracion.xaml
    /// </summary>
    public partial class Configuracion : Window
    {
        private ConfiguracionController controller;

        private Model.Entities.Configuracion configuracion;

        public Configuracion()
        {
            InitializeComponent();

            this.Loaded += Configuracion_Loaded;
        }

        private void Configuracion_Loaded(object sender, RoutedEventArgs e)
        {
            // A blank entity is created first. On the first load it is replaced by
            // getDatosEmpresa's result, but if Loaded fires again with the controller already set,
            // the panels get this blank one.
            configuracion = new Model.Entities.Configuracion();

            if (controller == null)
            {
                // Built only once per window; later loads reuse it.
                controller = new ConfiguracionController(new SqlConfiguracionRepository(), new XmlDatabaseConfigRepository());

                configuracion = controller.getDatosEmpresa();
            }

            UCBasesDeDatos ucBasesDeDatos = new UCBasesDeDatos(configuracion);
            UCDatosEmpresa ucDatosEmpresa = new UCDatosEmpresa(configuracion);
            UCConfiguracionRvu ucConfRvu = new UCConfiguracionRvu(configuracion);
            UCConfiguracionProvClie ucConfProvClie = new UCConfiguracionProvClie(configuracion);
            UCConfiguracionMultialmacen ucConfMultiALma = new UCConfiguracionMultialmacen(configuracion);
            UCConfiguracionSucursales ucSucursales = new UCConfiguracionSucursales(configuracion);

            // Each Loaded event adds a fresh set of panels to these grids.
            this.gridDatosBaseDatos.Children.Add(ucBasesDeDatos);
            this.gridDatosEmpresa.Children.Add(ucDatosEmpresa);
            this.gridDatosConfiguracionRvu.Children.Add(ucConfRvu);
            this.gridDatosConfiguracionProvClie.Children.Add(ucConfProvClie);
            this.gridDatosConfiguracionMultialmacen.Children.Add(ucConfMultiALma);
            this.gridDatosSucursal.Children.Add(ucSucursales);
        }

        //------
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            bool exito = false;

            try
            {
               // update receives the shared entity. An exception leaves exito false, so the user
               // sees the exception box followed by the generic failure box.
               exito = controller.update(configuracion);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error al guardar datos en la base de datos: {0}", ex), "SYLANIA", MessageBoxButton.OK, MessageBoxImage.Error);
            }

           if (exito)
           {
               MessageBox.Show("Los datos han sido guardado con éxito.", "SYLANIA", MessageBoxButton.OK, MessageBoxImage.Information);
           }
           else
           {
               MessageBox.Show("Error al guardar los datos", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
           }
            
            // The window closes whether saving succeeded or failed.
            Close();
        }

        //-----------------
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
