/*
 * Names the five team slots a player keeps, one per game mode, numbered explicitly from 0 to 4.
 */

namespace Hero.Manager
{
    /// <summary>
    /// Campaign is 0, so it is what a default TeamId holds, and the explicit numbers keep each slot
    /// fixed if members are reordered.
    /// </summary>
    public enum TeamId
    {
        /// <summary>
        /// Team when fight boss campaign
        /// </summary>
        Campaign=0,
        
        /// <summary>
        /// Team when fight boss, ex: worldboss, dailyboss
        /// </summary>
        Boss=1,
        
        /// <summary>
        /// Team when climb tower
        /// </summary>
        Tower=2,
        
        /// <summary>
        /// Team when participate arena
        /// </summary>
        Arena=3,
        
        /// <summary>
        /// Team when participate CongSyvazaChien
        /// </summary>
        CongSyvazaChien=4,
    }
}
