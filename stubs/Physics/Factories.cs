// A small working replacement for the Farseer Physics 2 API that the game calls, written from the
// game's calls: the factories, each adding what it makes to the simulator.
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Factories
{
    /// <summary>Makes bodies, their inertia taken from shape and mass.</summary>
    public class BodyFactory
    {
        private BodyFactory()
        {
        }

        public static BodyFactory Instance { get; } = new();

        public Body CreateRectangleBody(PhysicsSimulator simulator, float width, float height, float mass) =>
            PhysicsSimulator.Add(simulator.Bodies, new Body(mass, mass * (width * width + height * height) / 12f));

        public Body CreateCircleBody(PhysicsSimulator simulator, float radius, float mass) =>
            PhysicsSimulator.Add(simulator.Bodies, new Body(mass, mass * radius * radius / 2f));
    }

    /// <summary>Makes collision shapes centred on a body.</summary>
    public class GeomFactory
    {
        private GeomFactory()
        {
        }

        public static GeomFactory Instance { get; } = new();

        public Geom CreateRectangleGeom(PhysicsSimulator simulator, Body body, float width, float height) =>
            PhysicsSimulator.Add(simulator.Geoms, new Geom(body, 0f, new Vector2(width / 2f, height / 2f)));

        /// <summary>The circle is exact, so edgeCount is not used.</summary>
        public Geom CreateCircleGeom(PhysicsSimulator simulator, Body body, float radius, int edgeCount) =>
            PhysicsSimulator.Add(simulator.Geoms, new Geom(body, radius, new Vector2()));
    }

    public class JointFactory
    {
        private JointFactory()
        {
        }

        public static JointFactory Instance { get; } = new();

        public FixedRevoluteJoint CreateFixedRevoluteJoint(PhysicsSimulator simulator, Body body, Vector2 anchor) =>
            PhysicsSimulator.Add(simulator.Joints, new FixedRevoluteJoint(body, anchor));
    }

    public class ControllerFactory
    {
        private ControllerFactory()
        {
        }

        public static ControllerFactory Instance { get; } = new();

        public FixedAngleSpring CreateFixedAngleSpring(
            PhysicsSimulator simulator, Body body, float springConstant, float dampingConstant) =>
            PhysicsSimulator.Add(simulator.Springs, new FixedAngleSpring(body, springConstant, dampingConstant));
    }
}
