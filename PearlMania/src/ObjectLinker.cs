/*
 * Keeps a snapshot of the position and rotation of one Farseer physics object, either a Body or a
 * Geom. Each constructor stores one of them and takes a snapshot straight away. Position and
 * Rotation return that last snapshot until Syncronize is called again.
 */
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace PearlMania
{
    public class ObjectLinker
    {
        private Body _body;
        private Geom _geom;
        private Vector2 _position;
        private float _rotation;

        public ObjectLinker(Body body)
        {
            _body = body;
            _geom = null;

            Syncronize();
        }

        public ObjectLinker(Geom geom)
        {
            _body = null;
            _geom = geom;

            Syncronize();
        }

        public Vector2 Position
        {
            get { return _position; }
        }

        public float Rotation
        {
            get { return _rotation; }
        }

        /// <summary>
        /// Synchronize the position and rotation of the host
        /// object with the link.
        /// </summary>
        public void Syncronize()
        {
            // A Body is checked first. A linker built from a Geom needs that Geom to be non-null;
            // otherwise reading its Position throws.
            if (_body != null)
            {
                _position = _body.Position;
                _rotation = _body.Rotation;
            }
            else
            {
                _position = _geom.Position;
                _rotation = _geom.Rotation;
            }
        }
    }
}
