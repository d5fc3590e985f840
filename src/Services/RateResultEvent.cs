/*
 * Game event that wraps a single RateResult code set at construction.
 */
using GameEvent.Contracts;

namespace Services
{
    public class RateResultEvent : IGameEvent
    {
        public RateResult resultCode;

        public RateResultEvent(RateResult code)
        {
            resultCode = code;
        }
    }
}
