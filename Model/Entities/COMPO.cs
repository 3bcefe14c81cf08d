namespace Model.Entities
{
    /// <summary>A SAE purchase order (COMPO); ESTATUS "CANCELADA" when cancelled.</summary>
    public class COMPO : COMPX
    {
        public string ESTATUS { get; set; }
    }
}
