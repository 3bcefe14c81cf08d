namespace Model.Entities
{
    /// <summary>
    /// A sales return (SAE FACTD) being written or read back.
    /// </summary>
    public class AltaFacturaDevolucionSae : DocumentoBaseFactura
    {
        public override DocumentoBaseFactura_Partida nuevaPartida()
        {
            return new AltaFacturaDevolucionSae_Partida();
        }
    }
}
