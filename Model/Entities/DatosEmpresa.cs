using System.ComponentModel;

namespace Model.Entities
{
    /// <summary>
    /// The company's data, its logos and the folder where reports are written. The paths notify their changes,
    /// since the configuration screen sets them from file dialogs.
    /// </summary>
    public class DatosEmpresa : INotifyPropertyChanged
    {
        private string rutaLogoEmpresa, rutaLogoSucursal, rutaReportes;

        public string Nombre { get; set; }
        public string Rfc { get; set; }
        public string Domicilio { get; set; }
        public string Telefono { get; set; }

        public string RutaLogoEmpresa
        {
            get { return rutaLogoEmpresa; }
            set { rutaLogoEmpresa = value; notify(nameof(RutaLogoEmpresa)); }
        }

        public string RutaLogoSucursal
        {
            get { return rutaLogoSucursal; }
            set { rutaLogoSucursal = value; notify(nameof(RutaLogoSucursal)); }
        }

        public string RutaReportes
        {
            get { return rutaReportes; }
            set { rutaReportes = value; notify(nameof(RutaReportes)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void notify(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
