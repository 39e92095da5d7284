/*
 * Keeps settings as a string-to-string dictionary serialized as JSON to a fixed file name in the
 * user's application data folder. Typed Get and Set convert values through serializers registered
 * per type; the constructor registers string and int. Every access reloads the file, and Set
 * writes the whole dictionary back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Raldavan.Utils;

namespace Raldavan.Game.Utils
{
	public class SettingsFlatStorage : FlatStorageBase<string>
	{
		private const string STORAGE_FILENAME = "raldavan_game_settingsflatstorage.xml";

		public override T Get<T>(string key, T defaultValue)
		{
			var itemSerializer = GetSerializer(typeof(T));
			// T cannot be inferred from a single string argument, so this resolves to the private
			// Get. A missing key and a stored null both yield defaultValue.
			var rawValue = Get(key);
			if (rawValue != null)
			{
				return (T)itemSerializer.Deserialize(rawValue);
			}
			return defaultValue;
		}

		public override IFlatStorage<string> Set<T>(string key, T value)
		{
			var itemSerializer = GetSerializer(typeof(T));
			if (itemSerializer == null)
			{
				throw new InvalidOperationException(string.Format("Serializer for type {0} not found.", typeof(T)));
			}

			var rawValue = itemSerializer.Serialize(value);
			
			// The non-generic private Set is preferred over Set<T> with T = string, so this call
			// does not recurse.
			Set(key, rawValue);
			return this;
		}

		public SettingsFlatStorage()
		{
			RegisterSerializer(typeof(string), new IdObjectSerializer<string>());
			RegisterSerializer(typeof(int), new IntObjectSerializer());
		}

		private string Get(string key)
		{
			var values = LoadAll();
			if (values.ContainsKey(key))
			{
				return values[key];
			}
			return null;
		}

		private void Set(string key, string value)
		{
			var values = LoadAll();
			values[key] = value;

			StoreAll(values);
		}

		private Dictionary<string, string> LoadAll()
		{
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), STORAGE_FILENAME);
			// A missing file reads as an empty dictionary, so the first Set works without any
			// setup.
			if (!File.Exists(path))
			{
				return new Dictionary<string, string>();
			}
			using (FileStream settingStream = new FileStream(path, FileMode.Open))
			{
				StreamReader reader = new StreamReader(settingStream);
				return (Dictionary<string, string>)JsonSerializer.Create(new JsonSerializerSettings()
				{
					TypeNameAssemblyFormatHandling = Newtonsoft.Json.TypeNameAssemblyFormatHandling.Simple,
					TypeNameHandling = TypeNameHandling.None,
				}).Deserialize(reader, typeof(Dictionary<string, string>));
			}
		}

		private void StoreAll(Dictionary<string, string> data)
		{
			// FileMode.Create creates the file or truncates an existing one before the dictionary
			// is written.
			using (FileStream settingsStream = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), STORAGE_FILENAME), FileMode.Create))
			{
				StreamWriter writer = new StreamWriter(settingsStream);
				JsonSerializer.Create(new JsonSerializerSettings()
				{
					TypeNameAssemblyFormatHandling = Newtonsoft.Json.TypeNameAssemblyFormatHandling.Simple,
					TypeNameHandling = TypeNameHandling.All,
				}).Serialize(writer, data);
				// The writer is never disposed, so without this flush the buffered JSON might not
				// reach the stream before it closes.
				writer.Flush();
			}
		}
	}
}
