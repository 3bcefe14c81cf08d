/*
 * Product-line catalogue on the generic catalogue controller. Lines are listed through the base's
 * repository and saved through the same object, which is kept with its line-specific type in
 * lineaRepository.
 */
using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    public class LineaProductoController : CatalogoController<LineaProducto>
    {
        private readonly ILineaProductoRepository lineaRepository;

        public LineaProductoController(ILineaProductoRepository repository) : base(repository)
        {
            lineaRepository = repository;
        }

        public IEnumerable<LineaProducto> getLineas()
        {
            return repository.getAll();
        }

        public bool save(LineaProducto linea)
        {
            return lineaRepository.save(linea);
        }
    }
}
