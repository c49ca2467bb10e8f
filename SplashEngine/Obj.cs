using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SplashEngine
{
    /// <summary>
    /// An object placed in a level, and the record of the level files (List&lt;Obj&gt;, built by the
    /// content pipeline's reflective serializer). Only Position, Rotation (degrees) and ObjType are
    /// stored in the files, in that order; every other public member is ignored by the serializer.
    /// The game's level objects, pearls and bomb derive from it.
    /// </summary>
    public class Obj
    {
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>Degrees.</summary>
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public int ObjType
        {
            get { return objType; }
            set { objType = value; }
        }

        /// <summary>Width and height; BallPhysics takes Dimentions.X / 2 * scale as the radius.</summary>
        [ContentSerializerIgnore]
        public Vector2 Dimentions;

        [ContentSerializerIgnore]
        public Vector2 velocity;

        protected Vector2 position;
        protected float rotation;
        protected int objType;
        protected float scale = 1f;
        protected bool active;
        protected Sprite sprite;
        protected SpriteAnimation spriteAnimation;
        private Color color = Color.White;

        /// <summary>Read by BallPhysics (hence internal): the heavier object gives way less.</summary>
        protected internal float mass = 1f;

        /// <summary>Read by BallPhysics (hence internal): how hard a bounce sends the object back (1 keeps its speed, above 1 adds to it).</summary>
        protected internal float dampeningFactor = 1f;

        public Obj()
        {
        }

        [ContentSerializerIgnore]
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        [ContentSerializerIgnore]
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        [ContentSerializerIgnore]
        public SpriteAnimation SpriteAnimation
        {
            get { return spriteAnimation; }
            set { spriteAnimation = value; }
        }

        [ContentSerializerIgnore]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Vector2 GetPosition()
        {
            return position;
        }
    }
}
