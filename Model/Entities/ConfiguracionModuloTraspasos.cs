namespace Model.Entities
{
    /// <summary>The last folio used by the transfers and by their cancellations.</summary>
    public class ConfiguracionModuloTraspasos
    {
        public int Id { get; set; }
        public int ConsecutivoFolio { get; set; }
        public int ConsecutivoFolioCancelacion { get; set; }
    }
}
