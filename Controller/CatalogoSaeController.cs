using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Controller
{
    /// <summary>
    /// What the customer and supplier catalogues share: each record lives in the ERP's table and in SAE's
    /// (CLIE, PROV), written together in one transaction; keys, import from SAE and the XML files.
    /// </summary>
    public abstract class CatalogoSaeController<TErp, TSae> where TErp : PersonaErp, new() where TSae : PersonaSae, new()
    {
        /// <summary>Columns SAE keeps up by itself (date of registration, security level, balances, totals, notes): an update leaves them as stored.</summary>
        private static readonly string[] ACUMULADOS = { "fecha_alta", "NIVELSEC", "SALDO", "ULT_PAGOM", "ULT_COMPM", "VENTAS", "CVE_OBS" };

        /// <summary>The folder beside the program where saving leaves each record's XML to be uploaded.</summary>
        public static string CarpetaXml
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml"); }
        }

        private readonly Func<ISqlConnectionDB, SqlPersonaRepository<TErp>> erp;
        private readonly Func<ISqlConnectionDB, SqlPersonaRepository<TSae>> sae;

        protected CatalogoSaeController(Func<ISqlConnectionDB, SqlPersonaRepository<TErp>> erp, Func<ISqlConnectionDB, SqlPersonaRepository<TSae>> sae)
        {
            this.erp = erp;
            this.sae = sae;
        }

        /// <summary>True when keys are numbered automatically, false when they are typed by hand.</summary>
        public abstract bool IsAutomatico { get; }

        public bool isEmpty()
        {
            return erp(null).isEmpty();
        }

        protected IEnumerable<TErp> getErp()
        {
            return erp(null).getAll();
        }

        protected IEnumerable<TSae> getSae()
        {
            return sae(null).getAll();
        }

        /// <summary>Copies a SAE row into the ERP unless its key is there already; true when it was copied.</summary>
        protected bool importar(TSae registro)
        {
            var repository = erp(null);
            if (repository.existe(registro.CLAVE))
            {
                return false;
            }
            TErp entidad = copiar<TErp>(registro);
            entidad.NOMBRESAE = registro.NOMBRE;
            entidad.credito_autorizado = registro.CON_CREDITO == "S" ? PersonaErp.CREDITO_SI : PersonaErp.CREDITO_NO;
            return repository.insert(entidad);
        }

        /// <summary>The next free numeric key of the ERP and SAE together (siguiente), or the last one taken.</summary>
        public int getClave(TErp entidad, bool siguiente)
        {
            return Math.Max(erp(null).maxClave(), sae(null).maxClave()) + (siguiente ? 1 : 0);
        }

        /// <summary>False when the key is taken already, in the ERP or in SAE.</summary>
        public bool isValidClaveManual(string clave)
        {
            return !erp(null).existe(clave) && !sae(null).existe(clave);
        }

        /// <summary>Inserts the record in the ERP and, with enSae, in SAE too.</summary>
        public bool save(TErp entidad, bool enSae)
        {
            return enTransaccion((e, s) => e.insert(entidad) && (!enSae || s.insert(aSae(entidad))));
        }

        public bool update(TErp entidad)
        {
            return enTransaccion((e, s) => e.update(entidad, ACUMULADOS) && s.update(aSae(entidad), ACUMULADOS));
        }

        public bool saveAndUploadXml(TErp entidad)
        {
            return save(entidad, true) && buildXml(entidad, CarpetaXml);
        }

        public bool updateAndUploadXml(TErp entidad)
        {
            return update(entidad) && buildXml(entidad, CarpetaXml);
        }

        /// <summary>Writes the record as XML into the folder, in the file named by nombreXml.</summary>
        public bool buildXml(TErp entidad, string directory)
        {
            Directory.CreateDirectory(directory);
            using (var stream = File.Create(Path.Combine(directory, nombreXml(entidad))))
            {
                new XmlSerializer(typeof(TErp)).Serialize(stream, entidad);
            }
            return true;
        }

        /// <summary>For example ClienteErp_15.xml.</summary>
        public static string nombreXml(TErp entidad)
        {
            return typeof(TErp).Name + "_" + entidad.CLAVE.Trim() + ".xml";
        }

        /// <summary>The SAE row of a record: its SAE columns, NOMBRE being the whole name.</summary>
        protected virtual TSae aSae(TErp entidad)
        {
            TSae registro = copiar<TSae>(entidad);
            registro.NOMBRE = entidad.NOMBRESAE;
            return registro;
        }

        /// <summary>A new T holding the members of the same name of origen.</summary>
        private static T copiar<T>(object origen) where T : new()
        {
            T destino = new T();
            foreach (var propiedad in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                var fuente = origen.GetType().GetProperty(propiedad.Name);
                if (fuente != null)
                {
                    propiedad.SetValue(destino, Convert.ChangeType(fuente.GetValue(origen), propiedad.PropertyType));
                }
            }
            return destino;
        }

        /// <summary>Runs the work on the ERP and SAE tables in one transaction, kept only when the work returns true.</summary>
        private bool enTransaccion(Func<SqlPersonaRepository<TErp>, SqlPersonaRepository<TSae>, bool> trabajo)
        {
            return TransactionSqlConnectionDB.ejecutar(transaccion => trabajo(erp(transaccion), sae(transaccion)));
        }
    }
}
