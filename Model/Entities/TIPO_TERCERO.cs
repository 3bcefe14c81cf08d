namespace Model.Entities
{
    /// <summary>
    /// A DIOT third-party type (e.g. 4 national supplier), as SAE's PROV.TIP_TERCERO holds it.
    /// </summary>
    public class TIPO_TERCERO
    {
        public int TIPO { get; set; }
        public string DESCRIPCION { get; set; }
    }
}
