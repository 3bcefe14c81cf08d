namespace Model.Entities
{
    /// <summary>
    /// A client of SAE (CLIE). STATUS S = suspended; LIMCRED 0 or less = no credit limit.
    /// </summary>
    public class ClienteSae
    {
        public string CLAVE { get; set; }
        public string STATUS { get; set; }
        public string NOMBRE { get; set; }
        public string RFC { get; set; }
        public float LIMCRED { get; set; }
        public string CON_CREDITO { get; set; }
        public double SALDO { get; set; }
    }
}
