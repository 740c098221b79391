// A small working replacement for the Farseer Physics 2 API that the game calls, written from the
// game's calls: bodies, the fixed pin joint and the angle spring.
using System;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    /// <summary>A rigid body: a centre, a rotation and their speeds.</summary>
    public class Body
    {
        private readonly float _invMass, _invInertia;
        private float _torque;

        internal Body(float mass, float inertia)
        {
            _invMass = 1f / mass;
            _invInertia = 1f / inertia;
        }

        public Vector2 Position { get; set; }

        /// <summary>Radians; positive turns clockwise on screen.</summary>
        public float Rotation { get; private set; }

        public Vector2 LinearVelocity { get; set; }

        /// <summary>A disabled body neither moves nor collides.</summary>
        public bool Enabled { get; set; } = true;

        /// <summary>A static body never moves and has infinite mass.</summary>
        public bool IsStatic { get; set; }

        internal float AngularVelocity { get; set; }

        internal bool Moves => Enabled && !IsStatic;

        internal float InvMass => IsStatic ? 0f : _invMass;

        internal float InvInertia => IsStatic ? 0f : _invInertia;

        /// <summary>Adds to the torque of the next step; positive turns clockwise.</summary>
        public void ApplyTorque(float torque)
        {
            _torque += torque;
        }

        public void ClearForce()
        {
            // Nothing queues a force: gravity goes straight into the velocity.
        }

        public void ClearTorque()
        {
            _torque = 0f;
        }

        public void ClearImpulse()
        {
            // Nothing queues an impulse.
        }

        internal void IntegrateVelocity(Vector2 gravity, float dt)
        {
            if (Moves)
            {
                LinearVelocity += gravity * dt;
                AngularVelocity += _torque * _invInertia * dt;
            }
        }

        internal void IntegratePosition(float dt)
        {
            if (Moves)
            {
                Position += LinearVelocity * dt;
                Rotation += AngularVelocity * dt;
            }
        }

        // Turn a direction between body and world axes.
        internal Vector2 ToWorld(Vector2 v) => v.Rotate(MathF.Cos(Rotation), MathF.Sin(Rotation));

        internal Vector2 ToLocal(Vector2 v) => v.Rotate(MathF.Cos(Rotation), -MathF.Sin(Rotation));

        // The velocity of the point at r from the centre, and its inverse mass along dir.
        internal Vector2 VelocityAt(Vector2 r) => LinearVelocity + Vector2.Cross(AngularVelocity, r);

        internal float InverseMassAt(Vector2 r, Vector2 dir)
        {
            float arm = Vector2.Cross(r, dir);
            return InvMass + InvInertia * arm * arm;
        }

        internal void ApplyImpulse(Vector2 impulse, Vector2 r)
        {
            LinearVelocity += impulse * InvMass;
            AngularVelocity += InvInertia * Vector2.Cross(r, impulse);
        }
    }

    /// <summary>Keeps the body's point that was at the anchor on it; the body still turns.</summary>
    public class FixedRevoluteJoint
    {
        private readonly Body _body;
        private readonly Vector2 _anchor, _localPoint;

        internal FixedRevoluteJoint(Body body, Vector2 anchor)
        {
            _body = body;
            _anchor = anchor;
            _localPoint = body.ToLocal(anchor - body.Position);
        }

        // The impulse that stops the pinned point.
        internal void SolveVelocity()
        {
            if (!_body.Moves)
            {
                return;
            }
            Vector2 r = _body.ToWorld(_localPoint);
            Vector2 v = _body.VelocityAt(r);
            // Inverts the point's 2x2 inverse mass [a b; b d].
            float a = _body.InverseMassAt(r, new Vector2(1f, 0f));
            float b = -_body.InvInertia * r.X * r.Y;
            float d = _body.InverseMassAt(r, new Vector2(0f, 1f));
            _body.ApplyImpulse(new Vector2(b * v.Y - d * v.X, b * v.X - a * v.Y) * (1f / (a * d - b * b)), r);
        }

        // Moves the centre to put the pinned point back; the angle is kept.
        internal void SolvePosition()
        {
            if (_body.Moves)
            {
                _body.Position = _anchor - _body.ToWorld(_localPoint);
            }
        }
    }

    /// <summary>Each step applies torque -k(angle - starting angle) - d(angular speed) to its body.</summary>
    public class FixedAngleSpring
    {
        private readonly Body _body;
        private readonly float _springConstant, _dampingConstant, _targetAngle;

        internal FixedAngleSpring(Body body, float springConstant, float dampingConstant)
        {
            _body = body;
            _springConstant = springConstant;
            _dampingConstant = dampingConstant;
            _targetAngle = body.Rotation;
        }

        internal void ApplyTorque()
        {
            if (_body.Moves)
            {
                float angle = _body.Rotation - _targetAngle;
                _body.ApplyTorque(-_springConstant * angle - _dampingConstant * _body.AngularVelocity);
            }
        }
    }
}
