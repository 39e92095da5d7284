/*
 * Keeps all pairs in one file, whose full text the content serializer turns into a string
 * dictionary. Each Get and Set reads the whole file, and Set writes the whole dictionary back, so
 * nothing is cached in memory. Item values are converted per type by serializers registered on the
 * base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Raldavan.Utils;

namespace Raldavan.Game.Utils
{
	/// <remarks>
	/// Не является потокобезопасным.
	/// </remarks>
	public class LocalFileFlatStorage : FlatStorageBase<string>
	{
		private string _filename;
		private IObjectSerializer<string> _contentSerializer;

		public override T Get<T>(string key, T defaultValue)
		{
			// The serializer is checked before the file is read, so an unregistered type throws
			// even when the key is absent.
			var itemSerializer = GetSerializer(typeof(T));
			if (itemSerializer == null)
			{
				throw new InvalidOperationException(string.Format("Serializer for type {0} not found.", typeof(T)));
			}

			var data = LoadData();
			string value = null;
			if (!data.TryGetValue(key, out value))
			{
				// An absent key returns defaultValue without calling the item serializer.
				return defaultValue;
			}

			return (T)itemSerializer.Deserialize(value);
		}

		public override IFlatStorage<string> Set<T>(string key, T value)
		{
			var itemSerializer = GetSerializer(typeof(T));
			if (itemSerializer == null)
			{
				throw new InvalidOperationException(string.Format("Serializer for type {0} not found.", typeof(T)));
			}

			var rawValue = itemSerializer.Serialize(value);

			// The full dictionary is loaded first, so other keys survive the rewrite. The file
			// must already exist, or StreamReader throws.
			var data = LoadData();
			data[key] = rawValue;
			SaveData(data);
			return this;
		}

		public LocalFileFlatStorage(string filename, IObjectSerializer<string> objectSerializer)
		{
			if (string.IsNullOrWhiteSpace(filename))
			{
				throw new ArgumentNullException("filename");
			}

			if (objectSerializer == null)
			{
				throw new ArgumentNullException("objectSerializer");
			}

			_filename = filename;
			_contentSerializer = objectSerializer;
		}

		private IDictionary<string, string> LoadData()
		{
			using (var file = new StreamReader(_filename))
			{
				var contents = file.ReadToEnd();
				return (IDictionary<string, string>)_contentSerializer.Deserialize(contents);
			}
		}

		private void SaveData(IDictionary<string, string> data)
		{
			var contents = _contentSerializer.Serialize(data);
			// false overwrites the file instead of appending to it.
			using (var file = new StreamWriter(_filename, false))
			{
				file.Write(contents);
			}
		}
	}
}
