/*
 * Stores resources of any type in a list and returns each one's index as its id. Slot 0 holds
 * null, so the first id is 1 and 0 is never valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Raldavan.Game
{
    public class ResourcesProvider : IResourcesProvider
    {
        public int AddResource<T>(T resource)
        {
            _resources.Add(resource);
            return _resources.Count - 1;
        }

        public T FindResource<T>(int resourceId)
        {
            // Ids below 1 or past the end throw; a stored value of another type fails in the cast.
            if (_firstValidId > resourceId || _resources.Count <= resourceId)
            {
                throw new ArgumentOutOfRangeException("resourceId");
            }
            return (T)_resources[resourceId];
        }

        public T FindResource<T>(int resourceId, T defaultValue)
        {
            if (_firstValidId > resourceId || _resources.Count <= resourceId)
            {
                return defaultValue;
            }
            // A type mismatch or a null slot returns defaultValue instead of throwing.
            if (_resources[resourceId] is T)
            {
                return (T)_resources[resourceId];
            }
            return defaultValue;
        }

        public ResourcesProvider()
        {
            _resources = new List<object>();
            _resources.Add(null);
            _firstValidId = _resources.Count;
        }

        private IList<object> _resources;
        private int _firstValidId;
    }
}
