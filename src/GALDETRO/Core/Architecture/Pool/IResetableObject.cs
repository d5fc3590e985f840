/*
 * Lets an object record its current state and later return to the last recorded state.
 */
namespace GALDETRO.Core.Architecture.Pool
{
    public interface IResetableObject
    {
        void SaveCurrentState();
        void ResetToLastSavedState();
    }
}
