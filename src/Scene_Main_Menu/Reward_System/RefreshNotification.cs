/*
 * Empty message type that the reward panels publish on MessageBroker after a claim.
 */
namespace Scene_Main_Menu.Reward_System
{
    public class RefreshNotification
    {
        
    }
}
