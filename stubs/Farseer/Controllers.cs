// Stand-in for Farseer Physics 2.x: controllers. The game registers one InactivityController
// and disables it, so it only keeps its settings.
namespace FarseerGames.FarseerPhysics.Controllers
{
    public abstract class Controller
    {
        public bool Enabled = true;
    }

    public class InactivityController : Controller
    {
        public float ActivationDistance;
        public float MaxIdleTime;

        public InactivityController(PhysicsSimulator physicsSimulator)
        {
        }
    }
}
