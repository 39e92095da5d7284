/*
 * Key-value storage over a raw type, such as the String used by IGameState. Set and the
 * out-parameter Get overloads return the storage so calls can chain, and serializers registered
 * per Type convert values to and from the raw type.
 */
using System;

namespace Raldavan.Game.Utils
{
    public interface IFlatStorageProvider<RawType>
    {
        IFlatStorage<RawType> GetOrCreateStorage();
    }

    public interface IFlatStorage<RawType>
    {
        IFlatStorage<RawType> Set<T>(String key, T value);

        T Get<T>(String key, T defaultValue);

        T Get<T>(String key);

        IFlatStorage<RawType> Get<T>(String key, out T value, T defaultValue);

        IFlatStorage<RawType> Get<T>(String key, out T value);

        void RegisterSerializer(Type t, Raldavan.Utils.IObjectSerializer<RawType> serializer);

        void RegisterSerializer(Type t, Func<object, RawType> serializer, Func<RawType, object> deserializer);
    }
}

namespace Raldavan.Utils
{
    public interface IObjectSerializer<RawType>
    {
        RawType Serialize(object value);

        object Deserialize(RawType rawValue);
    }
}
