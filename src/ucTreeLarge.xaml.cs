/*
 * Static rectangular obstacle sized from the control's XAML width and height, with bouncy,
 * high-friction geometry tagged "tree". Heads that hit it change neither ground flag, because
 * ucHead only checks the ground tags.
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
    public partial class ucTreeLarge : SpriteBase
    {
        public ucTreeLarge(PhysicsSimulator physicsSim)
            : base(physicsSim)
        {
            this.InitializeComponent();
            this.RotationTransform = this.FindName("rotateTree") as RotateTransform;
            this.TranslationTransform = this.FindName("translateTransform") as TranslateTransform;

            // InitializeComponent must run first so Width and Height are set before the body is
            // sized from them.
            this.BodyObject = BodyFactory.Instance.CreateRectangleBody(physicsSim, (float)this.getWidth, (float)this.getHeight, 1f);
            this.BodyObject.IsStatic = true;

            Geom g = GeomFactory.Instance.CreateRectangleGeom(physicsSim, BodyObject, (float)this.getWidth, (float)this.getHeight);
            // A restitution above 1 makes objects leave a contact faster than they arrived.
            g.RestitutionCoefficient = 1.2f;
            g.FrictionCoefficient = 5f;
            g.Tag = "tree";

            this.Update();

        }

    }
}
