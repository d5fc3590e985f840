/*
 * Pairs a Result that exposes a Status with a generic callback that receives such a result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        /// <summary>
        /// Returns the Status from the result.
        /// </summary>
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
