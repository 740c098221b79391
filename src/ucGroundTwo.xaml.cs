/*
 * Builds the right-hand ground as a static rectangle body and geometry sized to the control's own
 * width and height, and tags it "groundRight" so that head collision handlers can tell which
 * ground they touched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FarseerGames.FarseerPhysics;
using System.Windows.Media.Animation;

using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace SortTheFoobars
{
    public partial class ucGroundTwo : SpriteBase
    {
        public ucGroundTwo(PhysicsSimulator physicsSim) : base(physicsSim)
        {
            this.InitializeComponent();

            RotationTransform = FindName("rotateGround") as RotateTransform;
            TranslationTransform = FindName("translateTransform") as TranslateTransform;

            this.BodyObject = BodyFactory.Instance.CreateRectangleBody(physicsSim, (float)getWidth, (float)getHeight, 1.0f);
            this.BodyObject.IsStatic = true;

            Geom geom = GeomFactory.Instance.CreateRectangleGeom(physicsSim, this.BodyObject, (float)getWidth, (float)getHeight);
            // A restitution coefficient above 1 makes this ground very bouncy, and the high
            // friction slows heads that slide along it.
            geom.RestitutionCoefficient = 1.2f;
            geom.FrictionCoefficient = 5.0f;
            geom.Tag = "groundRight";

            Update();
        }
    }
}
