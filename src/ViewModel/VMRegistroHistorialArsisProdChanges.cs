/*
 * Pairs a replication record with its product-change row, and from them derives a status text, a
 * type label and an image path for display. Each derived property reads the wrapped objects on
 * every get, so both must be set before any property is read.
 */
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMRegistroHistorialArsisProdChanges
    {
        #region Propiedades

        public RegistroReplicaArsisProdChanges Registro { get; set; }

        public TEMP_PROD_CHANGES TempProdChanges { get; set; }

        /// <summary>
        /// Returns the relative path to the pending image unless Procesado equals PROCESADO.
        /// </summary>
        public string ImageStatus
        {
            get
            {
                string im = "../Art/pending.png";
                if (Registro.Procesado == RegistroReplicaArsisProdChanges.PROCESADO)
                {
                    im = "../Art/success.png";
                }
                return im;
            }
        }

        public string STATUS
        {
            get
            {
                string value = "No Procesado";
                if (Registro.Procesado == RegistroReplicaArsisProdChanges.PROCESADO)
                {
                    value = "Procesado";
                }
                return value;
            }
        }

        /// <summary>
        /// Uses two separate checks against the type constants; a type that matches neither shows
        /// "ND".
        /// </summary>
        public string TIPO
        {
            get
            {
                string value = "ND";
                if (TempProdChanges.TYPE == TEMP_PROD_CHANGES.ID_TYPE_ALTA_PRODUCTO)
                {
                    value = "Alta";
                }

                if (TempProdChanges.TYPE == TEMP_PROD_CHANGES.ID_TYPE_CAMBIO_PRECIO)
                {
                    value = "Cambio Precio";
                }

                return value;
            }
        }

        #endregion

        public VMRegistroHistorialArsisProdChanges(RegistroReplicaArsisProdChanges registro, TEMP_PROD_CHANGES tempProdChanges)
        {
            this.Registro = registro;
            this.TempProdChanges = tempProdChanges;
        }
    }
}
