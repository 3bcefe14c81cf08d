using Npgsql;

namespace Model.Shared
{
    /// <summary>
    /// An open connection, with its transaction, that several repositories share.
    /// </summary>
    public interface ISqlConnectionDB
    {
        NpgsqlConnection Connection { get; }
        NpgsqlTransaction Transaction { get; }
    }
}
