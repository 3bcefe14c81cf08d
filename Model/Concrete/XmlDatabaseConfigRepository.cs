/*
 * Loads and saves the Configuracion object as XML through one shared XmlSerializer, and builds a
 * Npgsql connection string for any section of it. connectionString reads the file on every call,
 * so a change saved by update applies to connections built afterwards.
 */
using Model.Abstract;
using Model.Entities;
using Npgsql;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Model.Concrete
{
    /// <summary>
    /// The database connection settings, kept in the XML file DatabaseConfig.xml beside the program.
    /// </summary>
    public class XmlDatabaseConfigRepository : IDatabaseConfigRepository
    {
        /// <summary>
        /// Worked out on each read from the application's base directory, not from the current
        /// working directory.
        /// </summary>
        public static string Ruta => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DatabaseConfig.xml");

        /// <summary>
        /// One serializer is built once and shared, because creating an XmlSerializer is costly.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(Configuracion));

        public Configuracion get()
        {
            // File.OpenRead throws when the file is missing; the error reaches the caller.
            using (var stream = File.OpenRead(Ruta))
                return (Configuracion)serializer.Deserialize(stream);
        }

        public bool update(Configuracion configuracion)
        {
            // File.Create replaces any existing file, so the whole configuration is rewritten each
            // time.
            using (var stream = File.Create(Ruta))
                serializer.Serialize(stream, configuracion);
            // Returns true whenever serializing does not throw; a failure comes out as an
            // exception, not as false.
            return true;
        }

        /// <summary>The connection string of one section of the settings.</summary>
        public static string connectionString(Func<Configuracion, ConexionBD> seccion)
        {
            // The selector picks which section (ERP, SAE, Sucursales and so on) supplies host,
            // port, database and credentials.
            ConexionBD db = seccion(new XmlDatabaseConfigRepository().get());
            return new NpgsqlConnectionStringBuilder
            {
                Host = db.Servidor,
                Port = db.Puerto,
                Database = db.BaseDeDatos,
                Username = db.Usuario,
                Password = db.Password
            }.ConnectionString;
        }
    }
}
