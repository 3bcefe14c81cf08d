namespace Model.Entities
{
    /// <summary>The filter the multi-warehouse filter dialog hands over besides its tree; its screens set nothing on it.</summary>
    public class FiltroInve
    {
    }
}
