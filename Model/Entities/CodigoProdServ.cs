namespace Model.Entities
{
    /// <summary>A code of the SAT product and service catalogue (c_ClaveProdServ).</summary>
    public class CodigoProdServ
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
    }
}
