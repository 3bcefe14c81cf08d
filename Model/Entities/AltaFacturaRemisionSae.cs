namespace Model.Entities
{
    /// <summary>
    /// A delivery note (SAE FACTR) being written or read back.
    /// </summary>
    public class AltaFacturaRemisionSae : DocumentoBaseFactura
    {
        public override DocumentoBaseFactura_Partida nuevaPartida()
        {
            return new AltaFacturaRemisionSae_Partida();
        }
    }
}
