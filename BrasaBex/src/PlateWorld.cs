using System;
using System.Collections.Generic;

namespace BrasaBex
{
    /// <summary>
    /// The simulation behind the native world: thin rectangular plates (width along local X, height
    /// along local Z) under gravity toward +Y, landing on the table, the plane Y = 0, with friction
    /// and damping. Rotations are 3x3 matrices whose rows are the local axes in world space, as in
    /// the Direct3D row-vector convention. Time is integrated in fixed steps.
    /// </summary>
    internal class PlateWorld
    {
        private const float Gravity = 2.5f;
        private const float Friction = 0.5f;
        private const float Restitution = 0.2f;
        private const float ContactStiffness = 10.0f;

        public struct Vec
        {
            public float X, Y, Z;

            public Vec(float x, float y, float z)
            {
                X = x;
                Y = y;
                Z = z;
            }

            public static Vec operator +(Vec a, Vec b) { return new Vec(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
            public static Vec operator -(Vec a, Vec b) { return new Vec(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
            public static Vec operator *(Vec a, float s) { return new Vec(a.X * s, a.Y * s, a.Z * s); }
            public float Dot(Vec b) { return X * b.X + Y * b.Y + Z * b.Z; }
            public Vec Cross(Vec b) { return new Vec(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X); }
            public float Length() { return (float)Math.Sqrt(Dot(this)); }
            public Vec Normal() { float length = Length(); return length > 0 ? this * (1.0f / length) : this; }

            public void Get(ref float x, ref float y, ref float z)
            {
                x = X;
                y = Y;
                z = Z;
            }
        }

        public class Body
        {
            public Vec m_Position;
            public Vec m_Velocity;
            public Vec m_AngularVelocity;
            public Vec m_Row0 = new Vec(1, 0, 0);
            public Vec m_Row1 = new Vec(0, 1, 0);
            public Vec m_Row2 = new Vec(0, 0, 1);
            public float m_Width = 0.1f;
            public float m_Height = 0.1f;

            /// <summary>
            /// A local offset turned into world space.
            /// </summary>
            public Vec ToWorld(Vec local)
            {
                return m_Row0 * local.X + m_Row1 * local.Y + m_Row2 * local.Z;
            }

            /// <summary>
            /// The inverse inertia tensor (unit mass) applied to a world-space vector.
            /// </summary>
            public Vec InverseInertia(Vec a)
            {
                float thickness = 0.01f * Math.Max(m_Width, m_Height);
                float ix = (m_Height * m_Height + thickness * thickness) / 12.0f;
                float iy = (m_Width * m_Width + m_Height * m_Height) / 12.0f;
                float iz = (m_Width * m_Width + thickness * thickness) / 12.0f;
                return ToWorld(new Vec(a.Dot(m_Row0) / ix, a.Dot(m_Row1) / iy, a.Dot(m_Row2) / iz));
            }

            public Vec PointVelocity(Vec offset)
            {
                return m_Velocity + m_AngularVelocity.Cross(offset);
            }

            public void ApplyImpulse(Vec offset, Vec impulse)
            {
                m_Velocity += impulse;
                m_AngularVelocity += InverseInertia(offset.Cross(impulse));
            }

            /// <summary>
            /// The impulse that changes the velocity of the point at offset by 1 along direction.
            /// </summary>
            public float EffectiveMass(Vec offset, Vec direction)
            {
                return 1.0f / (1.0f + InverseInertia(offset.Cross(direction)).Cross(offset).Dot(direction));
            }

            /// <summary>
            /// Gives the world point the velocity wanted, linear and angular together, by impulses
            /// applied at that point along each axis in turn.
            /// </summary>
            public void MovePoint(Vec point, Vec velocity)
            {
                Vec offset = point - m_Position;
                for (int iteration = 0; iteration < 4; ++iteration)
                {
                    Vec[] axes = { new Vec(1, 0, 0), new Vec(0, 1, 0), new Vec(0, 0, 1) };
                    foreach (Vec axis in axes)
                    {
                        float gap = (velocity - PointVelocity(offset)).Dot(axis);
                        ApplyImpulse(offset, axis * (gap * EffectiveMass(offset, axis)));
                    }
                }
            }

            public void Orthonormalise()
            {
                m_Row0 = m_Row0.Normal();
                m_Row2 = (m_Row2 - m_Row0 * m_Row2.Dot(m_Row0)).Normal();
                m_Row1 = m_Row2.Cross(m_Row0);
            }
        }

        public readonly float m_Step;
        private float m_Accumulated;
        private int m_NextHandle = 1;
        private readonly Dictionary<int, Body> m_Bodies = new Dictionary<int, Body>();
        public Body m_ContactBody;
        public Vec m_ContactLocal;
        public Vec m_ContactTarget;

        public PlateWorld(float step)
        {
            m_Step = step > 0 ? step : 0.01f;
        }

        /// <summary>
        /// Handles start at 1 and are never reused, since 0 means "no body" to the caller.
        /// </summary>
        public int Create()
        {
            m_Bodies[m_NextHandle] = new Body();
            return m_NextHandle++;
        }

        public void Destroy(int handle)
        {
            Body body = Find(handle);
            if (body != null && body == m_ContactBody)
            {
                m_ContactBody = null;
            }
            m_Bodies.Remove(handle);
        }

        public Body Find(int handle)
        {
            Body body;
            return m_Bodies.TryGetValue(handle, out body) ? body : null;
        }

        public void AttachContact(int handle, Vec position)
        {
            m_ContactBody = Find(handle);
            if (m_ContactBody != null)
            {
                Vec offset = position - m_ContactBody.m_Position;
                m_ContactLocal = new Vec(offset.Dot(m_ContactBody.m_Row0), offset.Dot(m_ContactBody.m_Row1), offset.Dot(m_ContactBody.m_Row2));
                m_ContactTarget = position;
            }
        }

        public void Update(float frameTime)
        {
            m_Accumulated += frameTime;
            while (m_Accumulated >= m_Step)
            {
                m_Accumulated -= m_Step;
                foreach (Body body in m_Bodies.Values)
                {
                    Step(body, m_Step);
                }
            }
        }

        private void Step(Body body, float step)
        {
            body.m_Velocity.Y += Gravity * step;
            if (body == m_ContactBody)
            {
                Vec point = body.m_Position + body.ToWorld(m_ContactLocal);
                body.MovePoint(point, (m_ContactTarget - point) * ContactStiffness);
            }

            bool touching = Collide(body, step);

            body.m_Position += body.m_Velocity * step;
            Vec omega = body.m_AngularVelocity * step;
            body.m_Row0 += omega.Cross(body.m_Row0);
            body.m_Row1 += omega.Cross(body.m_Row1);
            body.m_Row2 += omega.Cross(body.m_Row2);
            body.Orthonormalise();

            float linearDamping = touching ? 2.0f : 0.1f;
            float angularDamping = touching ? 5.0f : 0.5f;
            body.m_Velocity = body.m_Velocity * (1.0f / (1.0f + linearDamping * step));
            body.m_AngularVelocity = body.m_AngularVelocity * (1.0f / (1.0f + angularDamping * step));
        }

        private static Vec[] Corners(Body body)
        {
            float x = body.m_Width * 0.5f;
            float z = body.m_Height * 0.5f;
            return new Vec[] { body.ToWorld(new Vec(-x, 0, -z)), body.ToWorld(new Vec(x, 0, -z)), body.ToWorld(new Vec(x, 0, z)), body.ToWorld(new Vec(-x, 0, z)) };
        }

        /// <summary>
        /// Corners near or below the table may come no closer than the table within the step; those
        /// below it are pushed back out, and a fast landing bounces a little. Friction works against
        /// their sliding. The impulses of each corner are accumulated over the iterations and kept
        /// within their limits (a push, never a pull; friction at most Friction times the push), so
        /// resting corners share the load. Returns whether any corner touches the table.
        /// </summary>
        private static bool Collide(Body body, float step)
        {
            Vec up = new Vec(0, -1, 0);
            Vec[] sliding = { new Vec(1, 0, 0), new Vec(0, 0, 1) };
            Vec[] corners = Corners(body);
            float[] targets = new float[corners.Length];
            float[] pushes = new float[corners.Length];
            float[,] frictions = new float[corners.Length, 2];
            bool touching = false;
            for (int corner = 0; corner < corners.Length; ++corner)
            {
                float separation = -(body.m_Position + corners[corner]).Y;
                float approach = body.PointVelocity(corners[corner]).Dot(up);
                targets[corner] = separation > 0 ? -separation / step : -0.2f * separation / step;
                if (separation < 0.001f)
                {
                    touching = true;
                    if (approach < -0.1f)
                    {
                        targets[corner] = Math.Max(targets[corner], -Restitution * approach);
                    }
                }
            }
            for (int iteration = 0; iteration < 16; ++iteration)
            {
                for (int corner = 0; corner < corners.Length; ++corner)
                {
                    Vec offset = corners[corner];
                    float gap = targets[corner] - body.PointVelocity(offset).Dot(up);
                    float push = Math.Max(pushes[corner] + gap * body.EffectiveMass(offset, up), 0.0f);
                    body.ApplyImpulse(offset, up * (push - pushes[corner]));
                    pushes[corner] = push;

                    for (int axis = 0; axis < 2; ++axis)
                    {
                        float slip = -body.PointVelocity(offset).Dot(sliding[axis]);
                        float limit = Friction * push;
                        float friction = Math.Max(-limit, Math.Min(limit, frictions[corner, axis] + slip * body.EffectiveMass(offset, sliding[axis])));
                        body.ApplyImpulse(offset, sliding[axis] * (friction - frictions[corner, axis]));
                        frictions[corner, axis] = friction;
                    }
                }
            }
            return touching;
        }
    }
}
