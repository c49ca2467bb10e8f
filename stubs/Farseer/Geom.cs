// Stand-in for Farseer Physics 2.x: collision geometry (circle or box on a body), categories,
// contact list and the collision callback.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    // A new geom is in every category and collides with every category.
    [Flags]
    public enum CollisionCategory
    {
        Cat1 = 1,
        Cat2 = 2,
        All = int.MaxValue
    }

    public enum FrictionType
    {
        Average,
        Minimum
    }

    // One touching point: Normal points from the first geom of the pair to the second,
    // Separation is negative by the overlap.
    public class Contact
    {
        public Vector2 Normal;
        public float Separation;

        internal Geom first;
        internal Geom second;
    }

    public class ContactList : List<Contact>
    {
    }

    public class Geom
    {
        public float RestitutionCoefficient;
        public float FrictionCoefficient;
        public bool CollisionEnabled = true;
        public CollisionCategory CollisionCategories = CollisionCategory.All;
        public CollisionCategory CollidesWith = CollisionCategory.All;
        public CollisionEventHandler OnCollision;

        internal Body body;
        internal bool isCircle;
        internal float radius;
        internal Vector2 size;    // a box's width and height, centred on the body

        public Vector2 Position
        {
            get { return body.Position; }
        }

        public float Rotation
        {
            get { return body.Rotation; }
        }
    }
}
