namespace Model.Entities
{
    /// <summary>
    /// A quote (SAE FACTC) being written or read back.
    /// </summary>
    public class AltaCotizacionSae : DocumentoBaseFactura
    {
        public override DocumentoBaseFactura_Partida nuevaPartida()
        {
            return new AltaCotizacionSae_Partida();
        }
    }
}
