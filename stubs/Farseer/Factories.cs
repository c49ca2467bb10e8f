// Stand-in for Farseer Physics 2.x: the body and geom factories; what they make is added to
// the simulator passed in.
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        public static readonly BodyFactory Instance = new BodyFactory();

        public Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
        {
            Body body = new Body();
            body.Mass = mass;
            physicsSimulator.bodies.Add(body);
            return body;
        }

        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            Body body = new Body();
            body.Mass = mass;
            physicsSimulator.bodies.Add(body);
            return body;
        }
    }

    public class GeomFactory
    {
        public static readonly GeomFactory Instance = new GeomFactory();

        /// <summary>
        /// This stub ignores numberOfEdges and collisionGridCellSize and keeps an exact circle,
        /// where Farseer builds a polygon with that many edges and a collision grid of that cell
        /// size.
        /// </summary>
        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges, float collisionGridCellSize)
        {
            Geom geom = new Geom();
            geom.body = body;
            geom.isCircle = true;
            geom.radius = radius;
            physicsSimulator.geoms.Add(geom);
            return geom;
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, float collisionGridCellSize)
        {
            Geom geom = new Geom();
            geom.body = body;
            geom.size = new Vector2(width, height);
            physicsSimulator.geoms.Add(geom);
            return geom;
        }
    }
}
