/*
 * Builds a fixed, rectangular piece of the scene. The constructor loads the XAML, picks up its
 * rotate and translate transforms by name, creates a static Farseer body and a collision rectangle
 * the size of the sprite, and then calls Update.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;


namespace SortTheFoobars
{
    public partial class ucLeverSupport : SpriteBase
    {
        public ucLeverSupport(PhysicsSimulator physicsSim)
            : base(physicsSim)
        {
            InitializeComponent();
            // The as cast yields null, not an exception, if the named element is missing or has
            // another type.
            RotationTransform = FindName("rotateLever") as System.Windows.Media.RotateTransform;
            TranslationTransform = FindName("translateTransform") as System.Windows.Media.TranslateTransform;
            BodyObject = BodyFactory.Instance.CreateRectangleBody(physicsSim, (float)getWidth, (float)getHeight, 1f);
            // A static body keeps its place when other bodies hit it.
            BodyObject.IsStatic = true;
            //Setup the collision geometry (here the same size as the sprite)
            Geom g = GeomFactory.Instance.CreateRectangleGeom(physicsSim, BodyObject, (float)getWidth, (float)getHeight);
            g.RestitutionCoefficient = 1.2f;
            g.FrictionCoefficient = 5f;
            // In Farseer, geometries sharing the same nonzero collision group do not collide, so
            // anything else placed in group 100 passes through this support.
            g.CollisionGroup = 100;
            // The string tag lets collision code tell this geometry apart.
            g.Tag = "leverBase";
            Update();
        }
    }
}
