using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The history log and the detail of what each record stands for. Here, the purchase orders' part of it; the
    /// repositories typed object are those of the product histories, which the products issue gives their types.
    /// </summary>
    public class HistorialController
    {
        private readonly SqlRegistroHistorialRepository registroRepository;
        private readonly SqlOrdenCompraRepository ordenRepository;
        private readonly SqlProveedorRepository proveedorRepository;

        public HistorialController(SqlRegistroHistorialRepository registroRepository, object productoRepository, SqlOrdenCompraRepository ordenRepository,
            object precioRepository, object claveProveedorRepository, SqlProveedorRepository proveedorRepository, object productoCambioPrecioRepository,
            SqlConfiguracionRepository configuracionRepository)
        {
            this.registroRepository = registroRepository;
            this.ordenRepository = ordenRepository;
            this.proveedorRepository = proveedorRepository;
        }

        public IEnumerable<RegistroHistorial> getHistorial(string tipo)
        {
            return registroRepository.getBy(tipo);
        }

        /// <summary>The purchase order a record stands for, with its supplier and products.</summary>
        public OrdenCompra getDetail(RegistroHistorial registro)
        {
            OrdenCompra orden = ordenRepository.getBy(registro.Folio);
            orden.Proveedor = proveedorRepository.getBy(orden.ClaveProveedor);
            orden.Productos = new SqlProductoOrdenCompraRepository().getBy(orden.Folio);
            return orden;
        }
    }
}
