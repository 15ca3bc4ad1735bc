/*
 * Contract for pooled objects that receive their slot index and pool at setup and flag whether
 * they are in use.
 */
namespace MemoryManagement
{
    public interface IResource <T> where T:IResource<T>
    {
        bool used{get;set;}
        int poolIndex { get; }
        void InitResource(int poolIndex, Pool<T> pool);
        void Release();
    }
}
