using System;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Reference-counted disposable wrapper for sharing IDisposable resources
/// across multiple consumers. Initial refcount is 1, AddRef increments, Release decrements — resource
/// is disposed when refcount hits zero.
/// </summary>
public sealed class RefCountedDisposable<T> : IDisposable where T : IDisposable
{
    /// <summary>
    /// The wrapper starts with one reference, held by whoever constructs it.
    /// </summary>
    private int refCount;
    private readonly T resource;
    private bool disposed;

    public RefCountedDisposable(T resource)
    {
        refCount = 1;
        this.resource = resource;
    }

    public T Resource => resource;

    public void AddRef()
    {
        ObjectDisposedException.ThrowIf(disposed, this);
        // The disposed check and the increment are not one atomic step, so an AddRef racing the
        // final Release can bump the count after the resource is disposed.
        System.Threading.Interlocked.Increment(ref refCount);
    }

    public void Release()
    {
        // Releases after disposal are ignored, so extra Dispose calls do nothing.
        if (disposed) return;
        if (System.Threading.Interlocked.Decrement(ref refCount) == 0)
        {
            // Disposed only by the call that brings the count exactly to zero.
            resource.Dispose();
            disposed = true;
        }
    }

    /// <summary>
    /// Dispose counts as one Release, so using-blocks release exactly one reference.
    /// </summary>
    public void Dispose() => Release();
}
