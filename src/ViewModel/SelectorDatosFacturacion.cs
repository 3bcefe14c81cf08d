/*
 * Three flags mark which billing section is chosen, and IndexFactura turns them into a section
 * index. Construction and reset select the general section.
 */
namespace Sylania.ViewModel
{
    public class SelectorDatosFacturacion
    {
        public SelectorDatosFacturacion()
        {
            reset();
        }

        public void reset()
        {
            DatosGenerales = true;
            DatosAdicionales1 = false;
            DatosAdicionales2 = false;
        }

        public bool DatosGenerales { get; set; }

        public bool DatosAdicionales1 { get; set; }

        public bool DatosAdicionales2 { get; set; }

        /// <summary>
        /// Later flags win: with DatosAdicionales1 and DatosAdicionales2 both true the index is 2,
        /// and with all three false it is 0, the same as the general section.
        /// </summary>
        public int IndexFactura
        {
            get
            {
                int index = 0;
                if (DatosGenerales)
                {
                    index = 0;
                }

                if (DatosAdicionales1)
                {
                    index = 1;
                }

                if (DatosAdicionales2)
                {
                    index = 2;
                }

                return index;
            }
        }
    }
}
