/*
 * Base for key-value storage holding values as RawType. It keeps a per-type table of serializers
 * that subclasses look up with GetSerializer. The convenience Get overloads all come down to the
 * abstract Get with a default. A pair of lambdas can be registered and is wrapped in
 * AnonymousSerializer.
 */
using System;
using System.Collections.Generic;
using Raldavan.Utils;

namespace Raldavan.Game.Utils
{
	public abstract class FlatStorageBase<RawType> : IFlatStorage<RawType>
	{
		private class AnonymousSerializer : IObjectSerializer<RawType>
		{
			private Func<object, RawType> _serializer;
			private Func<RawType, object> _deserializer;

			public object Deserialize(RawType rawValue)
			{
				return _deserializer(rawValue);
			}

			public RawType Serialize(object value)
			{
				return _serializer(value);
			}

			public AnonymousSerializer(Func<object, RawType> serializer, Func<RawType, object> deserializer)
			{
				_serializer = serializer;
				_deserializer = deserializer;
			}
		}

		/// <summary>
		/// Keyed by exact Type, and registering again for a type replaces the earlier serializer.
		/// </summary>
		IDictionary<Type, IObjectSerializer<RawType>> _serializers;

		public abstract T Get<T>(string key, T defaultValue);

		public abstract IFlatStorage<RawType> Set<T>(string key, T value);

		public virtual T Get<T>(string key)
		{
			return this.Get<T>(key, default(T));
		}

		public virtual IFlatStorage<RawType> Get<T>(string key, out T value) 
		{
			return this.Get<T>(key, out value, default(T));
		}

		/// <summary>
		/// Returns the storage itself so several reads can be chained.
		/// </summary>
		public virtual IFlatStorage<RawType> Get<T>(string key, out T value, T defaultValue)
		{
			value = this.Get<T>(key, defaultValue);
			return this;
		}

		/// <summary>
		/// No null check here, so a null serializer is stored and GetSerializer then returns null
		/// for that type.
		/// </summary>
		public void RegisterSerializer(Type t, IObjectSerializer<RawType> serializer)
		{
			_serializers[t] = serializer;
		}

		public void RegisterSerializer(Type t, Func<object, RawType> serializer, Func<RawType, object> deserializer)
		{
			if (serializer == null)
			{
				throw new ArgumentNullException("serializer");
			}

			if (deserializer == null)
			{
				throw new ArgumentNullException("deserializer");
			}

			this._serializers[t] = new AnonymousSerializer(serializer, deserializer);
		}

		public FlatStorageBase()
		{
			_serializers = new Dictionary<Type, IObjectSerializer<RawType>>();
		}

		/// <summary>
		/// Returns null when nothing is registered for exactly t; a base or derived type does not
		/// match.
		/// </summary>
		public IObjectSerializer<RawType> GetSerializer(Type t)
		{
			IObjectSerializer<RawType> serializer = null;
			if (!_serializers.TryGetValue(t, out serializer))
			{
				return null;
			}

			return serializer;
		}
	}
}
