namespace Model.Abstract
{
    public interface ISessionRepository
    {
        /// <summary>Records that the user signed in.</summary>
        void start(int idUsuario);
    }
}
