/*
 * Pool members can clone themselves, track whether they are in a pool, and hold their owning
 * IPool.
 */
namespace GALDETRO.Core.Architecture.Pool
{
    public interface ICloneable<T>
    {
        T Clone();
    }
    public interface IPoolMemberBase<T> : ICloneable<T>
    {
        bool InPool { get; set; }
    }
    public interface IPoolMember<T>:IPoolMemberBase<T>, ICloneable<T>
    {
        IPool<T> Pool { get; set; }
    }
}
