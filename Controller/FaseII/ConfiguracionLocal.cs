using Model.Concrete;

namespace Controller.FaseII
{
    /// <summary>This installation's warehouse, from the multi-warehouse settings; it is also its branch number.</summary>
    internal static class ConfiguracionLocal
    {
        public static int numeroAlmacen()
        {
            return new SqlConfiguracionRepository().get().ConfiguracionMultialmacen.AlmacenDefault;
        }
    }
}
