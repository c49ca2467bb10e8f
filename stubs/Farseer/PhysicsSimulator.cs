// Stand-in for Farseer Physics 2.x: the simulator as the game calls it. Each Update moves the
// bodies (applied force, gravity, drag), finds circle-circle and circle-box contacts, lets both
// geoms' OnCollision handlers see (and cancel) each contact, and resolves the rest with
// restitution and friction.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        // Quadratic drag force per unit of speed squared, used while a body's
        // IsQuadraticDragEnabled is set (the game gives it no coefficient of its own).
        const float QuadraticDragCoefficient = 0.005f;

        // Longest move a body makes between two contact checks; a frame is cut into as many
        // sub-steps as that needs, so fast pearls cannot pass through a wall.
        const float MaxMovePerStep = 8f;

        public static int MaxContactsToDetect = 10;

        public Vector2 Gravity;
        public int Iterations = 5;
        public float BiasFactor = 0.8f;
        public FrictionType FrictionType = FrictionType.Average;
        public int MaxContactsToResolve = 4;

        internal List<Body> bodies = new List<Body>();
        internal List<Geom> geoms = new List<Geom>();

        public PhysicsSimulator()
        {
        }

        public PhysicsSimulator(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public void Add(Controller controller)
        {
        }

        // A sub-step runs: contacts are found where the bodies are now and shown to the
        // handlers; forces gathered since the last step (the handlers' ones too) turn into
        // velocity; the contacts are resolved; the bodies move. A force acts for the whole
        // frame, as if ApplyForce had held it on from one Update to the next.
        public void Update(float seconds)
        {
            if (seconds <= 0)
                return;

            float fastest = 0;
            foreach (Body body in bodies)
            {
                if (!body.IsStatic)
                    fastest = MathF.Max(fastest, (body.LinearVelocity + body.force / body.Mass * seconds).Length());
            }
            int steps = System.Math.Max(1, (int)MathF.Ceiling(fastest * seconds / MaxMovePerStep));
            float dt = seconds / steps;

            for (int step = 0; step < steps; step++)
            {
                List<Contact> contacts = FindContacts();

                foreach (Body body in bodies)
                {
                    if (body.IsStatic)
                        continue;
                    body.LinearVelocity += body.force / body.Mass * seconds;
                    body.force = Vector2.Zero;
                    if (!body.IgnoreGravity)
                        body.LinearVelocity += Gravity * dt;
                    float drag = body.LinearDragCoefficient;
                    if (body.IsQuadraticDragEnabled)
                        drag += QuadraticDragCoefficient * body.LinearVelocity.Length();
                    body.LinearVelocity *= MathF.Max(0f, 1f - drag / body.Mass * dt);
                }

                for (int i = 0; i < Iterations; i++)
                {
                    foreach (Contact contact in contacts)
                        ResolveVelocity(contact);
                }
                foreach (Contact contact in contacts)
                    ResolvePosition(contact);

                foreach (Body body in bodies)
                {
                    if (!body.IsStatic)
                        body.Position += body.LinearVelocity * dt;
                }
            }
        }

        List<Contact> FindContacts()
        {
            List<Contact> found = new List<Contact>();
            for (int i = 0; i < geoms.Count; i++)
            {
                for (int j = i + 1; j < geoms.Count; j++)
                {
                    Geom a = geoms[i];
                    Geom b = geoms[j];
                    if (!a.CollisionEnabled || !b.CollisionEnabled)
                        continue;
                    if (a.body.IsStatic && b.body.IsStatic)
                        continue;
                    if ((a.CollisionCategories & b.CollidesWith) == 0 || (b.CollisionCategories & a.CollidesWith) == 0)
                        continue;

                    Contact contact = Collide(a, b);
                    if (contact == null)
                        continue;

                    ContactList contactList = new ContactList();
                    contactList.Add(contact);
                    bool resolve = true;
                    if (a.OnCollision != null && !a.OnCollision(a, b, contactList))
                        resolve = false;
                    if (b.OnCollision != null && !b.OnCollision(b, a, contactList))
                        resolve = false;
                    if (resolve)
                        found.Add(contact);
                }
            }
            return found;
        }

        // The contact's normal points from a towards b.
        static Contact Collide(Geom a, Geom b)
        {
            if (a.isCircle && b.isCircle)
            {
                Vector2 d = b.body.Position - a.body.Position;
                float distance = d.Length();
                float overlap = a.radius + b.radius - distance;
                if (overlap <= 0)
                    return null;
                Vector2 normal = distance > 0 ? d / distance : Vector2.UnitX;
                return NewContact(a, b, normal, -overlap);
            }
            if (a.isCircle != b.isCircle)
            {
                Geom circle = a.isCircle ? a : b;
                Geom box = a.isCircle ? b : a;
                Contact contact = CircleBox(circle, box);
                if (contact != null && circle == a)
                    contact.Normal = -contact.Normal;
                if (contact != null)
                {
                    contact.first = a;
                    contact.second = b;
                }
                return contact;
            }
            return null;
        }

        // Normal from the box towards the circle.
        static Contact CircleBox(Geom circle, Geom box)
        {
            Matrix toLocal = Matrix.CreateRotationZ(-box.body.Rotation);
            Vector2 local = Vector2.Transform(circle.body.Position - box.body.Position, toLocal);
            Vector2 half = box.size / 2;
            Vector2 closest = Vector2.Clamp(local, -half, half);
            Vector2 normal;
            float overlap;
            if (closest != local)
            {
                Vector2 d = local - closest;
                float distance = d.Length();
                overlap = circle.radius - distance;
                normal = d / distance;
            }
            else
            {
                // Centre inside the box: out through the nearest side.
                float dx = half.X - MathF.Abs(local.X);
                float dy = half.Y - MathF.Abs(local.Y);
                if (dx < dy)
                {
                    normal = new Vector2(local.X < 0 ? -1 : 1, 0);
                    overlap = circle.radius + dx;
                }
                else
                {
                    normal = new Vector2(0, local.Y < 0 ? -1 : 1);
                    overlap = circle.radius + dy;
                }
            }
            if (overlap <= 0)
                return null;
            Matrix toWorld = Matrix.CreateRotationZ(box.body.Rotation);
            return NewContact(box, circle, Vector2.TransformNormal(normal, toWorld), -overlap);
        }

        static Contact NewContact(Geom first, Geom second, Vector2 normal, float separation)
        {
            Contact contact = new Contact();
            contact.first = first;
            contact.second = second;
            contact.Normal = normal;
            contact.Separation = separation;
            return contact;
        }

        static float InverseMass(Body body)
        {
            return body.IsStatic ? 0 : 1 / body.Mass;
        }

        void ResolveVelocity(Contact contact)
        {
            Body a = contact.first.body;
            Body b = contact.second.body;
            Vector2 relative = b.LinearVelocity - a.LinearVelocity;
            float approach = Vector2.Dot(relative, contact.Normal);
            if (approach >= 0)
                return;

            float inverseMass = InverseMass(a) + InverseMass(b);
            float restitution = MathF.Max(contact.first.RestitutionCoefficient, contact.second.RestitutionCoefficient);
            float impulse = -(1 + restitution) * approach / inverseMass;

            Vector2 slide = relative - approach * contact.Normal;
            float slideSpeed = slide.Length();
            float frictionCoefficient = FrictionType == FrictionType.Minimum
                ? MathF.Min(contact.first.FrictionCoefficient, contact.second.FrictionCoefficient)
                : (contact.first.FrictionCoefficient + contact.second.FrictionCoefficient) / 2;
            Vector2 push = impulse * contact.Normal;
            if (slideSpeed > 0)
                push -= MathF.Min(frictionCoefficient * impulse, slideSpeed / inverseMass) * slide / slideSpeed;

            a.LinearVelocity -= push * InverseMass(a);
            b.LinearVelocity += push * InverseMass(b);
        }

        // Moves the two bodies apart until they just touch, the lighter one further.
        void ResolvePosition(Contact contact)
        {
            Body a = contact.first.body;
            Body b = contact.second.body;
            float inverseMass = InverseMass(a) + InverseMass(b);
            Vector2 correction = -contact.Separation / inverseMass * contact.Normal;
            a.Position -= correction * InverseMass(a);
            b.Position += correction * InverseMass(b);
        }
    }
}
