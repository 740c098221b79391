/*
 * Static rectangular ground piece whose physics body and geometry match the control's XAML size,
 * tagged so that heads touching it record a left-side landing.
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
    public partial class ucGround : SpriteBase
    {
        public ucGround(PhysicsSimulator physicsSim)
            : base(physicsSim)
        {
            this.InitializeComponent();
            this.RotationTransform = this.FindName("rotateGround") as RotateTransform;
            this.TranslationTransform = this.FindName("translateTransform") as TranslateTransform;

            // The body is sized from Width and Height, so InitializeComponent must run first.
            // Assigning BodyObject also calls SetSize, which needs the transforms found above.
            this.BodyObject = BodyFactory.Instance.CreateRectangleBody(physicsSim, (float)this.getWidth, (float)this.getHeight, 1f);
            this.BodyObject.IsStatic = true;

            Geom g = GeomFactory.Instance.CreateRectangleGeom(physicsSim, BodyObject, (float)this.getWidth, (float)this.getHeight);
            g.RestitutionCoefficient = 1.2f;
            g.FrictionCoefficient = 5f;
            // ucHead checks for this exact tag to set HasHitLeftGround.
            g.Tag = "groundLeft";

            this.Update();
        }

    }
}
