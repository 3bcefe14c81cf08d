/*
 * Binds the control to the Sucursales part of the shared configuration in the constructor, so the
 * bindings resolve before the control loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Configuracion
{
    public partial class UCConfiguracionSucursales : UserControl
    {
        private Model.Entities.Configuracion configuracion;

        public UCConfiguracionSucursales(Model.Entities.Configuracion configuracion)
        {
            InitializeComponent();
            this.configuracion = configuracion;
            this.DataContext = configuracion.Sucursales;
        }    
    }
}
