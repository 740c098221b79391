/*
 * Lever sprite whose rectangular body is pinned by a fixed revolute joint at (320, 240) and pulled
 * toward a fixed angle by a stiff spring. As a result, it turns about its pivot when pushed and
 * swings back afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace SortTheFoobars
{
    public partial class ucLever : SpriteBase
    {
        public FixedAngleSpring Spring { get; set; }

        public ucLever( PhysicsSimulator physicsSim)
            : base(physicsSim)
        {
            this.InitializeComponent();
            this.RotationTransform = this.FindName("rotateLever") as RotateTransform;
            this.TranslationTransform = this.FindName("translateTransform") as TranslateTransform;
           
            Vector2 start = new Vector2(320f, 240f);



            this.BodyObject = BodyFactory.Instance.CreateRectangleBody(physicsSim, (float)this.getWidth, (float)this.getHeight, 1f);

            Geom geom = GeomFactory.Instance.CreateRectangleGeom(physicsSim, this.BodyObject, (float)this.getWidth, (float)this.getHeight);
            geom.RestitutionCoefficient = 1.2f;
            geom.FrictionCoefficient = 5f;
            // Collision group 100 differs from the heads' group 200, so heads still collide with
            // the lever.
            geom.CollisionGroup = 100;
            geom.Tag = "lever";

            // Position must be set before the joint is created. The joint anchors at the same
            // point, so the lever pivots about its own centre.
            this.BodyObject.Position = start;

            FixedRevoluteJoint rev = JointFactory.Instance.CreateFixedRevoluteJoint(physicsSim, BodyObject, start);

            this.Spring = ControllerFactory.Instance.CreateFixedAngleSpring(physicsSim, BodyObject, 1e5f, 200000f);

            physicsSim.Add(rev);

            this.Update();
        }
    }
}
