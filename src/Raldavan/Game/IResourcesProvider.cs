/*
 * AddResource returns an Int32 id; FindResource looks a resource up, optionally with a fallback.
 */
using System;

namespace Raldavan.Game
{
    public interface IResourcesProvider
    {
        T FindResource<T>(Int32 resourceId);

        T FindResource<T>(Int32 resourceId, T defaultValue);

        Int32 AddResource<T>(T resource);
    }
}
