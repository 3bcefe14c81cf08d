using Model.Concrete;
using Model.Entities;
using Npgsql;
using System;

namespace Model.Shared
{
    /// <summary>
    /// One connection to the ERP database (or another one of the settings) with one transaction open on it. The repositories built with it never
    /// commit or close it: its owner calls commit or rollback, then close and open to start the next transaction.
    /// </summary>
    public class TransactionSqlConnectionDB : ISqlConnectionDB
    {
        public NpgsqlConnection Connection { get; private set; }
        public NpgsqlTransaction Transaction { get; private set; }

        private readonly Func<Configuracion, ConexionBD> seccion;

        public TransactionSqlConnectionDB() : this(c => c.ERP) { }

        /// <summary>The same on the database of another section of the settings (c => c.SAE...).</summary>
        public TransactionSqlConnectionDB(Func<Configuracion, ConexionBD> seccion)
        {
            this.seccion = seccion;
            open();
        }

        public void open()
        {
            Connection = new NpgsqlConnection(XmlDatabaseConfigRepository.connectionString(seccion));
            Connection.Open();
            Transaction = Connection.BeginTransaction();
        }

        public void commit()
        {
            Transaction.Commit();
        }

        public void rollback()
        {
            Transaction.Rollback();
        }

        public void close()
        {
            Transaction.Dispose();
            Connection.Close();
        }

        /// <summary>
        /// Runs the work in a transaction of its own, committed when the work returns true, rolled back when it
        /// returns false or throws; then closes the connection. On the ERP database unless a section is named.
        /// </summary>
        public static bool ejecutar(Func<TransactionSqlConnectionDB, bool> trabajo, Func<Configuracion, ConexionBD> seccion = null)
        {
            var transaccion = new TransactionSqlConnectionDB(seccion ?? (c => c.ERP));
            try
            {
                bool ok = trabajo(transaccion);
                if (ok)
                {
                    transaccion.commit();
                }
                else
                {
                    transaccion.rollback();
                }
                return ok;
            }
            catch
            {
                transaccion.rollback();
                throw;
            }
            finally
            {
                transaccion.close();
            }
        }
    }
}
