// Stand-in for BestHTTP's string helpers (BestHTTP.Extensions.Extensions): ToInt32/ToInt64 parse, default on failure.
namespace BestHTTP.Extensions
{
    public static class Extensions
    {
        public static int ToInt32(this string str, int defaultValue = 0)
        {
            return int.TryParse(str?.Trim(), out var v) ? v : defaultValue;
        }

        public static long ToInt64(this string str, long defaultValue = 0)
        {
            return long.TryParse(str?.Trim(), out var v) ? v : defaultValue;
        }
    }
}
