namespace Model.Entities
{
    /// <summary>
    /// A DIOT operation type allowed for a third-party type, as SAE's PROV.TIP_OPERA holds it.
    /// </summary>
    public class OPER_TERCERO
    {
        public int TIPO { get; set; }
        public int TIP_TERCERO { get; set; }
        public string DESCRIPCION { get; set; }
    }
}
