/*
 * Exercises saved settings and Raldavan's flat key-value storages, together with the per-type
 * serializers that turn values into stored text. Each test gets its own temporary folder, which
 * the constructor sets as XDG_CONFIG_HOME and Dispose deletes. As a result, SettingsFlatStorage
 * starts empty, and its file can be read back directly. The environment variable is process-wide,
 * so these tests rely on the assembly's disabled test parallelization. LocalFileFlatStorage is
 * given an explicit path and a JSON serializer for its whole content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Raldavan.Game.Utils;
using Raldavan.Utils;
using Xunit;

namespace Snowball.Tests
{
    /// <summary>Saved progress and Raldavan's flat storages and serializers.</summary>
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh, empty folder.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public StorageTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
        }

        public void Dispose()
        {
            // The delete is recursive, so the files the storages wrote are removed as well.
            Directory.Delete(_folder, true);
        }

        /// <summary>Stores a string map as JSON, the way a caller hands it to LocalFileFlatStorage.</summary>
        private class JsonMapSerializer : IObjectSerializer<string>
        {
            public string Serialize(object value) { return JsonConvert.SerializeObject(value); }

            /// <summary>
            /// The whole content always reads back as a string-to-string map, matching the text the
            /// value serializers produce.
            /// </summary>
            public object Deserialize(string rawValue) { return JsonConvert.DeserializeObject<Dictionary<string, string>>(rawValue); }
        }

        [Fact]
        public void ProgressSavedByOneSettingsStorageIsReadByTheNextFromItsJsonFile()
        {
            // The folder is empty, so the default of 1 comes back.
            Assert.Equal(1, new SettingsFlatStorage().Get(Data.Common.Constants.Settings_NextLevel_Serious, 1));
            // Set returns the storage, which allows the chain. The new instance created next must
            // see both values, so they have to reach the file.
            new SettingsFlatStorage().Set(Data.Common.Constants.Settings_NextLevel_Serious, 7).Set("name", "snow");

            var later = new SettingsFlatStorage();
            Assert.Equal(7, later.Get<int>("next_level_serious"));
            Assert.Equal("snow", later.Get<string>("name"));
            int easy;
            // The out overload falls back to 3 for a key that was never set.
            later.Get("next_level_easy", out easy, 3);
            Assert.Equal(3, easy);
            var file = Path.Combine(_folder, "raldavan_game_settingsflatstorage.xml");
            // Despite its .xml name, the file holds a JSON map, and the int 7 is stored as the
            // text "7".
            Assert.Equal("7", JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))["next_level_serious"]);
        }

        [Fact]
        public void SerializersAreRegisteredPerTypeAndCanBeReplaced()
        {
            var storage = new SettingsFlatStorage();
            // Both the serializing and the deserializing delegate are required, and a null in
            // either place throws.
            Assert.Throws<ArgumentNullException>(() => storage.RegisterSerializer(typeof(bool), null, raw => raw == "yes"));
            Assert.Throws<ArgumentNullException>(() => storage.RegisterSerializer(typeof(bool), value => "", null));
            // Replaces the bool handling with yes/no text, so the round trip through "yes" gives
            // true.
            storage.RegisterSerializer(typeof(bool), value => (bool)value ? "yes" : "no", raw => raw == "yes");
            storage.Set("sound", true);
            Assert.True(storage.Get<bool>("sound"));
            // No serializer has been registered for double.
            Assert.Null(storage.GetSerializer(typeof(double)));

            storage.RegisterSerializer(typeof(int), new IdObjectSerializer<string>());
            // Registering again for int replaces the earlier serializer. The identity serializer
            // for strings then receives a boxed int, and the test expects a cast failure.
            Assert.Throws<InvalidCastException>(() => storage.Set("level", 2));
        }

        [Fact]
        public void ALocalFileStorageKeepsItsValuesThroughTheContentSerializer()
        {
            var path = Path.Combine(_folder, "local.json");
            // A path of only whitespace is rejected the same way as a null one.
            Assert.Throws<ArgumentNullException>(() => new LocalFileFlatStorage(" ", new JsonMapSerializer()));
            Assert.Throws<ArgumentNullException>(() => new LocalFileFlatStorage(path, null));
            var storage = new LocalFileFlatStorage(path, new JsonMapSerializer());
            storage.RegisterSerializer(typeof(int), new IntObjectSerializer());
            // With no file yet, reading an int fails with FileNotFoundException. Reading a double,
            // for which no serializer was registered, fails with InvalidOperationException.
            Assert.Throws<FileNotFoundException>(() => storage.Get("level", 1));
            Assert.Throws<InvalidOperationException>(() => storage.Get("level", 1.0));

            File.WriteAllText(path, "{}");
            // An empty JSON object gives the default for a missing key.
            Assert.Equal(1, storage.Get("level", 1));
            storage.Set("level", 5).Set("best", 9);
            // The value is stored as the decimal text produced by IntObjectSerializer.
            Assert.Equal("5", JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))["level"]);
            Assert.Equal(5, storage.Get<int>("level"));
        }

        [Fact]
        public void TheIntSerializerWritesDecimalTextAndRejectsOtherText()
        {
            var ints = new IntObjectSerializer();
            Assert.Equal("-42", ints.Serialize(-42));
            Assert.Equal(42, ints.Deserialize("42"));
            Assert.Throws<FormatException>(() => ints.Deserialize("4x"));
            // 2147483648 is int.MaxValue + 1.
            Assert.Throws<OverflowException>(() => ints.Deserialize("2147483648"));
            // A boxed long cannot be unboxed as an int, so serializing 42L throws.
            Assert.Throws<InvalidCastException>(() => ints.Serialize(42L));
            Assert.Equal("same", new IdObjectSerializer<string>().Deserialize("same"));
        }
    }
}
