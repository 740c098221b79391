// A small working replacement for the Farseer Physics 2 API that the game calls, written from the
// game's calls: collision shapes, the circle-box test and the contact solver.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>A collision shape centred on a body: an exact circle or a box.</summary>
    public class Geom
    {
        internal readonly Body Body;
        internal readonly float Radius;
        internal readonly Vector2 HalfSize;

        internal Geom(Body body, float radius, Vector2 halfSize)
        {
            Body = body;
            Radius = radius;
            HalfSize = halfSize;
        }

        public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

        /// <summary>Raised each step this geom touches another, before the contact is resolved;
        /// a handler returning false drops the contact for that step.</summary>
        public event CollisionEventHandler Collision;

        public object Tag { get; set; }

        /// <summary>Two geoms with the same non-zero group never collide.</summary>
        public int CollisionGroup { get; set; }

        // Default: no bounce, some grip; mixed with the game's boxes (1.2, 5) a head still settles.
        public float RestitutionCoefficient { get; set; }

        public float FrictionCoefficient { get; set; } = 0.2f;

        internal bool RaiseCollision(Geom other, ContactList contacts)
        {
            bool keep = true;
            if (Collision != null)
            {
                foreach (CollisionEventHandler handler in Collision.GetInvocationList())
                {
                    keep &= handler(this, other, contacts);
                }
            }
            return keep;
        }

        internal static ContactList Collide(Geom a, Geom b)
        {
            // Only circle-box pairs: heads share a group, as do the lever and its support, and the
            // lever cannot reach the other boxes, so no other pair meets in this game.
            if (a.Body == b.Body || !a.Body.Enabled || !b.Body.Enabled || (a.Body.IsStatic && b.Body.IsStatic)
                || (a.CollisionGroup != 0 && a.CollisionGroup == b.CollisionGroup)
                || (a.Radius > 0f) == (b.Radius > 0f))
            {
                return null;
            }
            Contact contact = a.Radius > 0f ? new Contact(b, a) : new Contact(a, b);
            return contact.Update() ? new ContactList { contact } : null;
        }
    }

    /// <summary>The contacts found between two geoms in one step.</summary>
    public class ContactList : List<Contact>
    {
    }

    /// <summary>Where a circle overlaps a box; its data is for the solver.</summary>
    public class Contact
    {
        // Slower approaches do not bounce, so resting heads do not jitter (a step of gravity is 10 px/s).
        private const float BounceThreshold = 40f;
        // Overlap left so that a resting contact is found again next step.
        private const float Slop = 0.5f;

        private readonly Geom _box, _circle;
        private readonly Body _a, _b;
        private Vector2 _normal, _point;
        private float _depth, _bounce, _normalImpulse, _tangentImpulse;

        internal Contact(Geom box, Geom circle)
        {
            _box = box;
            _circle = circle;
            _a = box.Body;
            _b = circle.Body;
        }

        // Measures the overlap now; the normal points from box to circle.
        internal bool Update()
        {
            Vector2 d = _a.ToLocal(_b.Position - _a.Position);
            Vector2 h = _box.HalfSize;
            Vector2 p = new(Math.Clamp(d.X, -h.X, h.X), Math.Clamp(d.Y, -h.Y, h.Y));
            Vector2 n = d - p;
            float dist = MathF.Sqrt(Vector2.Dot(n, n));
            _depth = _circle.Radius - dist;
            if (dist > 0f)
            {
                n *= 1f / dist;
            }
            else if (h.X - Math.Abs(d.X) < h.Y - Math.Abs(d.Y))
            {
                // The centre is inside the box: leave through the nearest side.
                n = new(d.X < 0f ? -1f : 1f, 0f);
                p.X = n.X * h.X;
                _depth += h.X - Math.Abs(d.X);
            }
            else
            {
                n = new(0f, d.Y < 0f ? -1f : 1f);
                p.Y = n.Y * h.Y;
                _depth += h.Y - Math.Abs(d.Y);
            }
            _normal = _a.ToWorld(n);
            _point = _a.Position + _a.ToWorld(p);
            return _depth > 0f;
        }

        internal void Prepare()
        {
            float approach = Vector2.Dot(RelativeVelocity(), _normal);
            float restitution = (_box.RestitutionCoefficient + _circle.RestitutionCoefficient) / 2f;
            _bounce = approach < -BounceThreshold ? -restitution * approach : 0f;
        }

        // One pass: a push that never pulls, then friction within mu times the push.
        internal void SolveVelocity()
        {
            Push(_normal, ref _normalImpulse, _bounce, 0f, float.MaxValue);
            float limit = _normalImpulse * (_box.FrictionCoefficient + _circle.FrictionCoefficient) / 2f;
            Push(new Vector2(-_normal.Y, _normal.X), ref _tangentImpulse, 0f, -limit, limit);
        }

        // Pushes the pair most of the way apart, shared by inverse mass.
        internal void SolvePosition()
        {
            if (Update())
            {
                float push = Math.Max(_depth - Slop, 0f) * 0.8f / (_a.InvMass + _b.InvMass);
                _a.Position -= _normal * (push * _a.InvMass);
                _b.Position += _normal * (push * _b.InvMass);
            }
        }

        // Of the circle's point relative to the box's.
        private Vector2 RelativeVelocity() => _b.VelocityAt(_point - _b.Position) - _a.VelocityAt(_point - _a.Position);

        // An impulse along dir on the circle (the box gets the opposite) towards the target relative
        // speed, its running total kept within [min, max].
        private void Push(Vector2 dir, ref float total, float target, float min, float max)
        {
            Vector2 ra = _point - _a.Position;
            Vector2 rb = _point - _b.Position;
            float mass = 1f / (_a.InverseMassAt(ra, dir) + _b.InverseMassAt(rb, dir));
            float old = total;
            total = Math.Clamp(old + mass * (target - Vector2.Dot(RelativeVelocity(), dir)), min, max);
            _a.ApplyImpulse(dir * (old - total), ra);
            _b.ApplyImpulse(dir * (total - old), rb);
        }
    }
}
