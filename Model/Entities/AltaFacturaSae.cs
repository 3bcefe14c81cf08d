namespace Model.Entities
{
    /// <summary>
    /// An invoice (SAE FACTF) being written or read back.
    /// </summary>
    public class AltaFacturaSae : DocumentoBaseFactura
    {
        public override DocumentoBaseFactura_Partida nuevaPartida()
        {
            return new AltaFacturaSae_Partida();
        }
    }
}
