
namespace Gameplay
{
    public class ChaosFakeController : CreepController
    {
    }
}
