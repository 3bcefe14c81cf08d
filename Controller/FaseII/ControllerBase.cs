using Model.Entities;
using Model.Shared;
using System;

namespace Controller.FaseII
{
    /// <summary>
    /// Keeps the text of the last failure, which the screens read through getLog after a false result, and runs
    /// work inside one transaction.
    /// </summary>
    public abstract class ControllerBase
    {
        private string log = "";

        public string getLog()
        {
            return log;
        }

        /// <summary>True when the work ran; false, with its message in the log, when it threw.</summary>
        protected bool intentar(Action trabajo)
        {
            try
            {
                trabajo();
                return true;
            }
            catch (Exception e)
            {
                log = e.Message;
                return false;
            }
        }

        /// <summary>Runs the work on one connection and commits it, or rolls it all back when it throws.</summary>
        /// <summary>Runs the work in one transaction (on the ERP database unless a section is named): all of it is stored, or
        /// nothing and the error is in the log.</summary>
        protected bool enTransaccion(Action<TransactionSqlConnectionDB> trabajo, Func<Configuracion, ConexionBD> seccion = null)
        {
            log = "";
            return intentar(() => TransactionSqlConnectionDB.ejecutar(connection => { trabajo(connection); return true; }, seccion));
        }

        protected void fallar(string mensaje)
        {
            log = mensaje;
        }
    }
}
