namespace Model.Entities
{
    /// <summary>A SAE purchase return (COMPD); ESTATUS "CANCELADA" when cancelled.</summary>
    public class COMPD : COMPX
    {
        public string ESTATUS { get; set; }
    }
}
