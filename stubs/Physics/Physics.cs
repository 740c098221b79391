// A small working replacement for the Farseer Physics 2 API that the game calls, written from the
// game's calls: the vector and the simulator that steps the world.
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Mathematics
{
    /// <summary>A 2D vector in pixels, y pointing down.</summary>
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.X + b.X, a.Y + b.Y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.X - b.X, a.Y - b.Y);

        public static Vector2 operator *(Vector2 a, float s) => new(a.X * s, a.Y * s);

        internal static float Dot(Vector2 a, Vector2 b) => a.X * b.X + a.Y * b.Y;

        internal static float Cross(Vector2 a, Vector2 b) => a.X * b.Y - a.Y * b.X;

        // The velocity of point r on a body turning at w.
        internal static Vector2 Cross(float w, Vector2 r) => new(-w * r.Y, w * r.X);

        // By the angle of cosine c, sine s; positive is clockwise with y down.
        internal Vector2 Rotate(float c, float s) => new(c * X - s * Y, s * X + c * Y);
    }
}

namespace FarseerGames.FarseerPhysics
{
    /// <summary>Holds the bodies, geoms, joints and springs, and steps them.</summary>
    public class PhysicsSimulator
    {
        internal readonly List<Body> Bodies = new();
        internal readonly List<Geom> Geoms = new();
        internal readonly List<FixedRevoluteJoint> Joints = new();
        internal readonly List<FixedAngleSpring> Springs = new();
        private readonly List<Contact> _contacts = new();
        private readonly Vector2 _gravity;

        public PhysicsSimulator(Vector2 gravity)
        {
            _gravity = gravity;
        }

        /// <summary>Solver passes per step.</summary>
        public int Iterations { get; set; } = 10;

        /// <summary>Adds a joint unless it is already held (its factory adds it too).</summary>
        public void Add(FixedRevoluteJoint joint)
        {
            if (!Joints.Contains(joint))
            {
                Joints.Add(joint);
            }
        }

        /// <summary>Advances the world by dt seconds.</summary>
        public void Update(float dt)
        {
            Springs.ForEach(s => s.ApplyTorque());
            Bodies.ForEach(b => b.IntegrateVelocity(_gravity, dt));
            _contacts.Clear();
            for (int i = 0; i < Geoms.Count; i++)
            {
                Geom a = Geoms[i];
                for (int j = i + 1; j < Geoms.Count; j++)
                {
                    Geom b = Geoms[j];
                    ContactList contacts = Geom.Collide(a, b);
                    // Raised before resolving, so handlers see pre-impact velocities; '&' tells both.
                    if (contacts != null && a.RaiseCollision(b, contacts) & b.RaiseCollision(a, contacts))
                    {
                        _contacts.AddRange(contacts);
                    }
                }
            }
            _contacts.ForEach(c => c.Prepare());
            for (int i = 0; i < Iterations; i++)
            {
                Joints.ForEach(j => j.SolveVelocity());
                _contacts.ForEach(c => c.SolveVelocity());
            }
            Bodies.ForEach(b => b.IntegratePosition(dt));
            _contacts.ForEach(c => c.SolvePosition());
            Joints.ForEach(j => j.SolvePosition());
            Bodies.ForEach(b => b.ClearTorque());
        }

        internal static T Add<T>(List<T> list, T item)
        {
            list.Add(item);
            return item;
        }
    }
}
