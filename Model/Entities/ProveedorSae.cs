namespace Model.Entities
{
    /// <summary>
    /// A row of SAE's supplier table PROV, with its DIOT third-party and operation types.
    /// </summary>
    public class ProveedorSae : PersonaSae
    {
        public int TIP_TERCERO { get; set; }
        public int TIP_OPERA { get; set; }
    }
}
