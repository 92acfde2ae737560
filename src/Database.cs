/*
 * Keeps named fingerprint templates both in a list in memory and in a SQLite file that belongs to
 * the current algorithm id. Initialize has to run first: it creates the file if it is missing,
 * rejects a file whose stored algorithm id differs, and loads every stored row into the list.
 * After that, Add and Remove change the file first and then the list, so the two stay in step.
 * Each private helper opens and closes its own connection, and none of them keeps a connection
 * open between calls.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NextBiometrics.Biometrics;
using System.Windows.Forms;
namespace FennoLix.Misc
{
    /// <summary>
    /// Class for storing templates
    /// </summary>
    public class Database
    {
        /// <summary>
        /// Template
        /// </summary>
        /// <seealso cref="T:System.Object" />
        public class Template
        {
            /// <summary>
            /// Gets the identifier.
            /// </summary>
            public int Id { get; private set; }

            /// <summary>
            /// Gets the name.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the data.
            /// </summary>
            public NBBiometricsTemplate Data { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Template" /> class.
            /// </summary>
            /// <param name="id">The identifier.</param>
            /// <param name="name">The name.</param>
            /// <param name="data">The data.</param>
            public Template(int id, string name, NBBiometricsTemplate data)
            {
                Id = id;
                Name = name;
                Data = data;
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object.</returns>
            public override string ToString()
            {
                // Shows the name followed by the template's finger position and type in
                // parentheses; Data must not be null or this throws.
                return string.Format("{0} ({1}, {2})", Name, Data.Position, Data.Type);
            }
        }

        /// <summary>
        /// Gets the templates loaded from and added to the database.
        /// </summary>
        public IReadOnlyCollection<Template> Templates
        {
            // Callers get the same list instance that Add, Remove and Initialize change, seen
            // through a read-only interface.
            get { return _templates; }
        }

        /// <summary>
        /// Gets or sets the biometrics context.
        /// </summary>
        /// <value>
        /// The biometrics context.
        /// </value>
        public NBBiometricsContext BiometricsContext { get; set; }

        /// <summary>
        /// The list in memory that mirrors the Templates table; Initialize fills it, and Add and
        /// Remove keep it in step with the file.
        /// </summary>
        private readonly List<Template> _templates = new List<Template>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Database" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public Database(NBBiometricsContext context)
        {
            BiometricsContext = context;
        }

        /// <summary>
        /// The file name carries the algorithm id, so each algorithm gets its own file: an id of 5
        /// gives NBBiometricsSample_5.db in a fixed folder under local application data.
        /// BiometricsContext must be set before any call that reaches this.
        /// </summary>
        private string GetDatabaseFileName()
        {
            var databasesPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SensorVendor"), "SDKs");

            if (!Directory.Exists(databasesPath))
            {
                Directory.CreateDirectory(databasesPath);
            }

            var databaseFileName = string.Format("NBBiometricsSample_{0}.db", BiometricsContext.AlgorithmInfo.Id);

            return Path.Combine(databasesPath, databaseFileName);
        }

        /// <summary>
        /// Version=3 selects the SQLite 3 file format.
        /// </summary>
        private string GetConnectionString(string fileName)
        {
            return string.Format("Data Source={0};Version=3;", fileName);
        }

        /// <summary>
        /// CreateFile writes an empty database file, replacing any file already at that path, and
        /// then the two tables are created in it.
        /// </summary>
        private void Create(string fileName)
        {
            SQLiteConnection.CreateFile(fileName);

            using (var connection = new SQLiteConnection(GetConnectionString(fileName)))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = @"CREATE TABLE 'Properties' ('Name' VARCHAR(255) PRIMARY KEY,'Value' VARCHAR(255) NOT NULL);";
                    command.ExecuteNonQuery();

                    // All four inserts run as one command, each bound to its own named parameter,
                    // and every value is stored as text because the Value column is VARCHAR.
                    command.CommandText = @"INSERT INTO 'Properties' ('Name', 'Value') VALUES ('SampleName', @param1);" +
                                          @"INSERT INTO 'Properties' ('Name', 'Value') VALUES ('SampleVersion', @param2);" +
                                          @"INSERT INTO 'Properties' ('Name', 'Value') VALUES ('AlgorithmId', @param3);" +
                                          @"INSERT INTO 'Properties' ('Name', 'Value') VALUES ('AlgorithmVersion', @param4);";
                    command.Parameters.AddWithValue("@param1", Application.ProductName);
                    command.Parameters.AddWithValue("@param2", Application.ProductVersion);
                    // Initialize later reads this text back and parses it with int.Parse to
                    // compare it with the context's id.
                    command.Parameters.AddWithValue("@param3", BiometricsContext.AlgorithmInfo.Id.ToString());
                    command.Parameters.AddWithValue("@param4", BiometricsContext.AlgorithmInfo.Version.ToString());
                    command.ExecuteNonQuery();
                }

                using (var command = connection.CreateCommand())
                {
                    // The UNIQUE constraint on Name makes the database reject a duplicate name
                    // even when the check in Add is bypassed, and AUTOINCREMENT keeps ids of
                    // deleted rows from being handed out again.
                    command.CommandText = @"CREATE TABLE 'Templates' ('Id' INTEGER PRIMARY KEY AUTOINCREMENT, 'Name' TEXT NOT NULL UNIQUE,'Type' INTEGER NOT NULL, 'Position' INTEGER NOT NULL, 'Data' BLOB NOT NULL);";
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Reads every row into a list before the connection is disposed, so the result can be
        /// enumerated after return; an empty table yields an empty list.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetProperties(string fileName)
        {
            using (var connection = new SQLiteConnection(GetConnectionString(fileName)))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = @"SELECT t.'Name', t.'Value' FROM 'Properties' t";

                    var properties = new List<KeyValuePair<string, string>>();

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var key = reader.GetString(0);
                            var value = reader.GetString(1);

                            properties.Add(new KeyValuePair<string, string>(key, value));
                        }
                    }

                    return properties;
                }
            }
        }

        private Template AddTemplate(string name, NBBiometricsTemplate template)
        {
            var fileName = GetDatabaseFileName();

            using (var connection = new SQLiteConnection(GetConnectionString(fileName)))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    // The insert and the id query run as one command, and ExecuteScalar takes the
                    // first column of the first row, which is the id of the new row.
                    command.CommandText = @"INSERT INTO 'Templates' ('Name', 'Type', 'Position', 'Data') VALUES (@param1, @param2, @param3, @param4);"
                        + @" SELECT last_insert_rowid() FROM 'Templates'";

                    command.Parameters.Add(new SQLiteParameter("@param1", name));
                    command.Parameters.Add(new SQLiteParameter("@param2", (int)template.Type));
                    command.Parameters.Add(new SQLiteParameter("@param3", (int)template.Position));
                    // The context turns the template into bytes for the BLOB column, while Type
                    // and Position are stored as plain integers.
                    command.Parameters.Add(new SQLiteParameter("@param4", BiometricsContext.SaveTemplate(template)));

                    // last_insert_rowid comes back as a 64-bit integer, so Convert.ToInt32 narrows
                    // it to the int Id of Template.
                    return new Template(Convert.ToInt32(command.ExecuteScalar()), name, template);
                }
            }
        }

        /// <summary>
        /// Deletes by database Id; when no row has that Id, nothing is deleted and no error is
        /// raised.
        /// </summary>
        private void DeleteTemplate(Template template)
        {
            var fileName = GetDatabaseFileName();

            using (var connection = new SQLiteConnection(GetConnectionString(fileName)))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = @"DELETE FROM 'Templates' WHERE Id = @param1";
                    command.Parameters.AddWithValue("@param1", template.Id);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            var fileName = GetDatabaseFileName();

            // On first run the new file has an empty Templates table, so the load below adds
            // nothing.
            if (!File.Exists(fileName))
            {
                // create new empty database if source doesn't exist
                Create(fileName);
            }

            // check the algorithm id
            // we don't want to use the database generated by the another algorithm
            var algorithmId = GetProperties(fileName).Where(x => x.Key == "AlgorithmId").Select(x => x.Value).SingleOrDefault();
            // A missing or empty AlgorithmId, or one that differs, throws; if the stored value is
            // "3" and the context id is 4, loading stops here, and text that isn't a number makes
            // int.Parse throw instead.
            if (string.IsNullOrEmpty(algorithmId) || (int.Parse(algorithmId) != BiometricsContext.AlgorithmInfo.Id))
            {
                throw new ApplicationException("Loaded database was generated by another algorithm");
            }

            // load data
            using (var connection = new SQLiteConnection(GetConnectionString(fileName)))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = @"SELECT t.'Id', t.'Name', t.'Type', t.'Position', t.'Data' FROM 'Templates' t";

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Columns are read by index in SELECT order; index 3 is skipped, and
                            // the template is rebuilt from its type and stored bytes by
                            // LoadTemplate.
                            var id = reader.GetInt32(0);
                            var name = reader.GetString(1);
                            var type = (NBBiometricsTemplateType)reader.GetInt32(2);
                            // GetValue returns the BLOB column as a byte array.
                            var data = (Byte[])reader.GetValue(4);

                            _templates.Add(new Template(id, name, BiometricsContext.LoadTemplate(type, data)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public void Terminate()
        {
        }

        /// <summary>
        /// Adds the specified template.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="template">The template.</param>
        public void Add(string name, NBBiometricsTemplate template)
        {
            // The name check compares case-sensitively against the list only, so the list must
            // already be loaded by Initialize.
            if (_templates.FirstOrDefault(x => (x.Name == name)) != null)
            {
                throw new ApplicationException("Template with specified name already exists in the database");
            }

            // The row is written first, so if the insert throws, the list stays unchanged.
            _templates.Add(AddTemplate(name, template));
        }

        /// <summary>
        /// Removes the specified template.
        /// </summary>
        /// <param name="template">The template.</param>
        public void Remove(Template template)
        {
            // Matches by Name, not by reference or Id; since names are unique, at most one entry
            // matches, and if none does the call does nothing.
            var removeTemplate = _templates.FirstOrDefault(x => x.Name == template.Name);
            if (removeTemplate != null)
            {
                // The row is deleted before the list entry, so a failed delete leaves the list as
                // it was.
                DeleteTemplate(removeTemplate);
                _templates.Remove(removeTemplate);
            }
        }
    }
}
