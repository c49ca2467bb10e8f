// Stand-in for Farseer Physics 2.x: namespaces the game imports but takes nothing from. An
// internal class is enough to make a namespace exist for a using in another assembly.
namespace FarseerGames.FarseerPhysics.Math
{
    class Placeholder
    {
    }
}

namespace FarseerGames.FarseerPhysics.Mathematics
{
    class Placeholder
    {
    }
}
