/*
 * Defines the rating prompt contract; RateResult lists the outcomes: Rated, Remind and Declined.
 */
namespace Services
{
    public enum RateResult
    {
        Rated,
        Remind,
        Declined
    }
    public interface IRatePopup
    {
        void ToRatePage();
        void ShowDefaultRatePanel();
    }
}
