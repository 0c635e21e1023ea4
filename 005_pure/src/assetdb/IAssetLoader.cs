/*
 * Interfaces for reference counting, releasing assets by lifetime, requesting object collections,
 * and polling asynchronous loads for progress, completion and errors.
 */
using System;
using Object = UnityEngine.Object;

namespace pure.assetdb
{
    public interface IRefCounter
    {
        void Release();

        void Use();
    }

    public interface IReleasableAsset
    {
        void ReleaseAsset(AssetLife life);
    }

    public interface IObjectCollection<T> where T : Object
    {
        void Request(ObjectCollectionContext<T> ctx);
    }
    
    public interface IAsyncLoader
    {
        float progress { get; }
        bool isDone { get; }
        bool error { get; }
        string errmsg { get; }
    }

    /// <summary>
    /// Covariant in T, so a loader of Sprite can be used where a loader of UnityEngine.Object is
    /// expected.
    /// </summary>
    public interface IAssetLoader<out T> : IAsyncLoader where T : Object
    {
        T asset { get; }
    }
}
