namespace Model.Entities
{
    /// <summary>
    /// A module of a dashboard; its id is the permission a user needs to open it.
    /// </summary>
    public class Modulo
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string Dashboard { get; set; }
    }
}
