namespace GALDETRO.Core.Architecture.Pool
{
    public interface IPool<T>
    {
    }
}
