/*
 * Tests for Database: each test opens a store, adds or removes named templates, and checks both
 * the in-memory list and what a fresh Database reads back from the same SQLite file. Test
 * parallelism is switched off for the whole assembly because XDG_DATA_HOME is process-wide, so two
 * tests running at once would overwrite each other's folder.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NextBiometrics.Biometrics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FennoLix.Misc.Tests
{
    /// <summary>
    /// Each test gets a LocalApplicationData of its own through XDG_DATA_HOME.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own unused GUID
        /// folder; the test at 189 expects Initialize to create the subfolders and file beneath it.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DatabaseTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
        }

        /// <summary>
        /// Initialize records the algorithm id and version 2.1 from this context, and the test at
        /// 246 shows it checks the id against an existing store.
        /// </summary>
        static NBBiometricsContext Context(int algorithmId)
        {
            return new NBBiometricsContext(new NBBiometricsAlgorithmInfo(algorithmId, new Version(2, 1)));
        }

        /// <summary>
        /// The two templates differ in type, position and data length, so both the listing text and
        /// the loaded bytes tell them apart.
        /// </summary>
        static readonly NBBiometricsTemplate Thumb = new NBBiometricsTemplate(NBBiometricsTemplateType.Iso, NBBiometricsFingerPosition.RightThumb, new byte[] { 9, 8, 7 });
        static readonly NBBiometricsTemplate Index = new NBBiometricsTemplate(NBBiometricsTemplateType.Ansi, NBBiometricsFingerPosition.LeftIndex, new byte[] { 1 });

        /// <summary>
        /// This is the path the tests expect, with one file per algorithm id; for example, id 7
        /// gives SensorVendor/SDKs/NBBiometricsSample_7.db.
        /// </summary>
        string StoreFile(int algorithmId)
        {
            return Path.Combine(_folder, "SensorVendor", "SDKs", "NBBiometricsSample_" + algorithmId + ".db");
        }

        /// <summary>
        /// Every call builds a new Database on the same file, so a second Open shows only what the
        /// first one persisted.
        /// </summary>
        Database Open(int algorithmId = 7)
        {
            var database = new Database(Context(algorithmId));
            database.Initialize();
            return database;
        }

        [Fact]
        public void InitializeCreatesTheStoreAndLoadsWhatWasAdded()
        {
            var first = Open();
            first.Add("ann", Thumb);
            first.Add("bob", Index);

            using (var connection = new SQLiteConnection("Data Source=" + StoreFile(7)))
            {
                connection.Open();
                Assert.Equal("AlgorithmId,AlgorithmVersion,SampleName,SampleVersion", new SQLiteCommand("SELECT group_concat(Name) FROM (SELECT Name FROM Properties ORDER BY Name)", connection).ExecuteScalar());
                // Only AlgorithmId and AlgorithmVersion match the LIKE pattern, and they are
                // ordered by name, so the values from Context(7) join to "7 2.1".
                Assert.Equal("7 2.1", new SQLiteCommand("SELECT group_concat(Value, ' ') FROM (SELECT Value FROM Properties WHERE Name LIKE 'Algorithm%' ORDER BY Name)", connection).ExecuteScalar());
            }

            var loaded = Open().Templates.ToList();
            Assert.Equal(first.Templates.Select(t => t.Id + " " + t), loaded.Select(t => t.Id + " " + t));
            // Data here is the NBBiometricsTemplate, whose own Data holds the bytes, so the round
            // trip must keep them in the order they were added.
            Assert.Equal(Thumb.Data, loaded[0].Data.Data);
            Assert.Equal(Index.Data, loaded[1].Data.Data);
        }

        [Fact]
        public void AddGivesDistinctIdsAndShowsNamePositionAndType()
        {
            var database = Open();
            database.Add("ann", Thumb);
            database.Add("bob", Index);

            Assert.Equal(new[] { "ann (RightThumb, Iso)", "bob (LeftIndex, Ansi)" }, database.Templates.Select(t => t.ToString()));
            Assert.NotEqual(database.Templates.First().Id, database.Templates.Last().Id);
        }

        [Fact]
        public void RemoveDropsTheTemplateFromListAndFile()
        {
            var database = Open();
            database.Add("ann", Thumb);
            database.Add("bob", Index);

            // The argument carries Id 0 and no template, yet "ann" goes, so the test requires
            // Remove to match on name alone.
            database.Remove(new Database.Template(0, "ann", null));

            Assert.Equal(new[] { "bob" }, database.Templates.Select(t => t.Name));
            Assert.Equal(new[] { "bob" }, Open().Templates.Select(t => t.Name));
        }

        [Fact]
        public void RefusesWhatItCannotTakeAndLeavesTheStoreAsItWas()
        {
            var database = Open();
            database.Add("ann", Thumb);

            // A second "ann" is refused even though it carries a different template; at 240,
            // removing an unknown name must not throw.
            Assert.Throws<ApplicationException>(() => database.Add("ann", Index));
            database.Remove(new Database.Template(0, "nobody", null));

            Assert.Equal(new[] { "ann (RightThumb, Iso)" }, database.Templates.Select(t => t.ToString()));
            Assert.Equal(new[] { "ann (RightThumb, Iso)" }, Open().Templates.Select(t => t.ToString()));
        }

        [Fact]
        public void InitializeRefusesAStoreMadeByAnotherAlgorithm()
        {
            Open(8);
            // The id-8 store now sits at the id-7 path, so Open(7) finds AlgorithmId 8 there.
            File.Move(StoreFile(8), StoreFile(7));

            Assert.Throws<ApplicationException>(() => Open(7));
        }
    }
}
