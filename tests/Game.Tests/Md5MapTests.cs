/*
 * Exercises Md5Map, a list of file entries with name, md5, size and a preload flag, through insert
 * and remove, the three merges Combine, Reject and CopyFrom, platform matching, and round trips
 * through Save and the path, byte and stream overloads of Parse. Each test instance writes under
 * its own temp folder, which Dispose deletes before the base cleanup runs. Names flattens a map
 * into comma-joined "name:md5:size:preload" text, so one string equality compares a whole map,
 * including the order GetAllFiles returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ResUpdate;
using Xunit;

namespace Game.Tests
{
    /// <summary>Md5 update lists (Md5Map) and their folder helper.</summary>
    public class Md5MapTests : GameTest
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, making each test's folder unique so
        /// parallel tests never share files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "md5map-" + Guid.NewGuid().ToString("N"));

        public override void Dispose()
        {
            if (Directory.Exists(_dir))
            {
                // The recursive flag is needed because Directory.Delete throws on a folder that
                // still holds files.
                Directory.Delete(_dir, true);
            }
            base.Dispose();
        }

        /// <summary>
        /// Entries are inserted in argument order, so a repeated name overwrites the earlier entry
        /// as Insert decides.
        /// </summary>
        private static Md5Map Map(params (string name, string md5, int size, bool preload)[] units)
        {
            var map = new Md5Map();
            foreach (var u in units)
            {
                map.Insert(u.name, u.md5, u.size, u.preload);
            }
            return map;
        }

        private static string Names(Md5Map map)
        {
            // An empty map yields "" without calling GetAllFiles, so emptiness compares as an
            // empty string.
            return map.IsEmpty() ? "" : string.Join(",", map.GetAllFiles().Select(u => u.fileName + ":" + u.md5 + ":" + u.size + ":" + u.needPreLoad));
        }

        [Fact]
        public void SavedListParsesBackFromItsFileInANewFolder()
        {
            string folder = Path.Combine(_dir, "AbPrefab", "Android");
            // The folder is two levels deep and does not exist yet; it must exist before Save
            // writes the file into it.
            ResUpdateUtils.CreateDirectory(folder);
            var map = Map(("a.ab", "m1", 10, true), ("b.ab", "m2", 20, false));
            map.SetPlatform("Android");
            string file = Path.Combine(folder, "md5.bytes");

            map.Save(file);
            Md5Map read = Md5Map.Parse(file);

            Assert.Equal("a.ab:m1:10:True,b.ab:m2:20:False", Names(read));
            Assert.True(read.IsSamePlatform("Android"));
            Assert.True(read.IsSamePlatform(map));
            Assert.Equal("m2", read.Find("b.ab").md5);
        }

        [Fact]
        public void InsertOfAKnownNameOverwritesAndRemoveDrops()
        {
            // Trace: a:m1 and b:m2 are inserted, then a:m9:9:True replaces the first a, and the
            // replaced a keeps its place ahead of b.
            var map = Map(("a", "m1", 1, false), ("b", "m2", 2, false), ("a", "m9", 9, true));
            Assert.Equal("a:m9:9:True,b:m2:2:False", Names(map));

            map.Remove("a");
            // Removing a name that is not present changes nothing and does not throw.
            map.Remove("missing");
            Assert.Equal("b:m2:2:False", Names(map));
            Assert.Null(map.Find("a"));
        }

        [Fact]
        public void CombineAddsNewAndUpdatesKnownKeepingTheirPreloadFlag()
        {
            var map = Map(("a", "m1", 1, true), ("b", "m2", 2, false));
            // Trace: a takes n1 and 11 from the argument but keeps its own True preload flag, b is
            // untouched, and c is appended with its own True.
            map.Combine(Map(("a", "n1", 11, false), ("c", "n3", 3, true)));
            Assert.Equal("a:n1:11:True,b:m2:2:False,c:n3:3:True", Names(map));

            var empty = new Md5Map();
            empty.Combine(Map(("x", "m", 1, false)));
            Assert.Equal("x:m:1:False", Names(empty));

            // A null argument is refused with ArgumentNullException rather than being treated as
            // an empty map.
            Assert.Throws<ArgumentNullException>(() => map.Combine(null));
        }

        [Fact]
        public void RejectRemovesOnlyUnchangedFiles()
        {
            var map = Map(("same", "m1", 1, false), ("changed", "m2", 2, false), ("mine", "m3", 3, false));
            // "same" matches on md5 and size but differs in preload, and is still removed, so
            // preload is not compared. "changed" differs in md5 and stays. "other" exists only in
            // the argument and is not added.
            map.Reject(Map(("same", "m1", 1, true), ("changed", "new", 2, false), ("other", "m4", 4, false)));
            Assert.Equal("changed:m2:2:False,mine:m3:3:False", Names(map));
        }

        [Fact]
        public void CopyFromAddsOnlyMissingNames()
        {
            var map = Map(("a", "m1", 1, false));
            // "a" keeps m1:1:False although the argument has other values; only the missing "b" is
            // copied, flag included.
            map.CopyFrom(Map(("a", "other", 5, true), ("b", "m2", 2, true)));
            Assert.Equal("a:m1:1:False,b:m2:2:True", Names(map));

            var empty = new Md5Map();
            empty.CopyFrom(new Md5Map());
            Assert.True(empty.IsEmpty());
        }

        [Fact]
        public void MapWithoutPlatformMatchesNone()
        {
            var map = new Md5Map();
            // The cast picks the string overload; a map without a platform matches neither a null
            // name nor another map.
            Assert.False(map.IsSamePlatform((string)null));
            Assert.False(map.IsSamePlatform(new Md5Map()));
            map.SetPlatform("Android");
            Assert.False(map.IsSamePlatform("iOS"));
            // A set platform still does not match a map that has none.
            Assert.False(map.IsSamePlatform(new Md5Map()));
        }

        [Fact]
        public void BytesAndStreamParseTheSavedList()
        {
            Directory.CreateDirectory(_dir);
            string file = Path.Combine(_dir, "md5.bytes");
            Map(("a", "m1", 1, true)).Save(file);
            byte[] bytes = File.ReadAllBytes(file);

            Assert.Equal("a:m1:1:True", Names(Md5Map.Parse(bytes)));
            using (var stream = new MemoryStream(bytes))
            {
                Assert.Equal("a:m1:1:True", Names(Md5Map.Parse(stream)));
            }
        }

        [Fact]
        public void ForeignTypesAndBrokenDataAreRefused()
        {
            byte[] foreign;
            using (var ms = new MemoryStream())
            {
                // BinaryFormatter writes valid serialized data of a different type, which the
                // parsers must reject.
                new BinaryFormatter().Serialize(ms, new SaveStarScene());
                foreign = ms.ToArray();
            }
            Directory.CreateDirectory(_dir);
            string file = Path.Combine(_dir, "foreign.bytes");
            File.WriteAllBytes(file, foreign);

            // The byte and path overloads return null for a foreign type, for bytes that do not
            // deserialize, and for a missing file.
            Assert.Null(Md5Map.Parse(foreign));
            Assert.Null(Md5Map.Parse(file));
            Assert.Null(Md5Map.Parse(new byte[] { 1, 2, 3 }));
            Assert.Null(Md5Map.Parse(Path.Combine(_dir, "missing.bytes")));
            using (var stream = new MemoryStream(foreign))
            {
                // The stream overload, unlike the other two, lets the SerializationException reach
                // the caller.
                Assert.Throws<SerializationException>(() => Md5Map.Parse(stream));
            }
            // The refusal of the foreign type is logged as an error naming that type.
            Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("SaveStarScene"));
        }
    }
}
