// Stand-in for Managed DirectX (Microsoft.DirectX): it draws nothing. The math types below really compute,
// Direct3D 9 conventions (row vectors v' = v * M, left-handed, translation in M41..M43).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX
{
    /// <summary>
    /// The vector and matrix structs hold their floats in declared order and really compute. Each
    /// method that transforms, scales, normalises, multiplies, inverts, rotates or reflects changes
    /// the struct it is called on and returns nothing. The Rotate methods and Reflect overwrite it
    /// with a fresh matrix rather than combining with the old one. Called on a copy, such as a
    /// property's value, the change is lost.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
        public float LengthSq() { return X * X + Y * Y; }
        public void Scale(float s) { X *= s; Y *= s; }
        public void TransformCoordinate(Matrix m)
        {
            float x = X * m.M11 + Y * m.M21 + m.M41;
            float y = X * m.M12 + Y * m.M22 + m.M42;
            float w = X * m.M14 + Y * m.M24 + m.M44;
            X = x / w; Y = y / w;
        }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator *(Vector2 v, float s) { return new Vector2(v.X * s, v.Y * s); }
        public static Vector2 operator *(float s, Vector2 v) { return new Vector2(v.X * s, v.Y * s); }
        public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 1); }
        public override string ToString() { return "X: " + X + " Y: " + Y; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public float LengthSq() { return X * X + Y * Y + Z * Z; }
        public static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        public void Normalize()
        {
            float l = (float)Math.Sqrt(LengthSq());
            if (l > 0) { X /= l; Y /= l; Z /= l; }
        }
        public void TransformCoordinate(Matrix m)
        {
            float x = X * m.M11 + Y * m.M21 + Z * m.M31 + m.M41;
            float y = X * m.M12 + Y * m.M22 + Z * m.M32 + m.M42;
            float z = X * m.M13 + Y * m.M23 + Z * m.M33 + m.M43;
            float w = X * m.M14 + Y * m.M24 + Z * m.M34 + m.M44;
            X = x / w; Y = y / w; Z = z / w;
        }
        public void TransformNormal(Matrix m)
        {
            float x = X * m.M11 + Y * m.M21 + Z * m.M31;
            float y = X * m.M12 + Y * m.M22 + Z * m.M32;
            float z = X * m.M13 + Y * m.M23 + Z * m.M33;
            X = x; Y = y; Z = z;
        }
        /// <summary>
        /// Internal here, so only this assembly can call it; in Managed DirectX Vector3.Cross is
        /// public.
        /// </summary>
        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator *(Vector3 v, float s) { return new Vector3(v.X * s, v.Y * s, v.Z * s); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 1) ^ (Z.GetHashCode() << 2); }
        public override string ToString() { return "X: " + X + " Y: " + Y + " Z: " + Z; }
    }

    /// <summary>
    /// Only holds four floats; none of the Managed DirectX Vector4 operations are present.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector4
    {
        public float X, Y, Z, W;
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    /// <summary>
    /// Only FromPointNormal exists; normalising and the other plane operations must be done by
    /// hand, as Reflect does for its own use.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Plane
    {
        public float A, B, C, D;
        public static Plane FromPointNormal(Vector3 point, Vector3 normal)
        {
            Plane p;
            p.A = normal.X; p.B = normal.Y; p.C = normal.Z; p.D = -Vector3.Dot(point, normal);
            return p;
        }
    }

    /// <summary>
    /// Has no * operator or static Multiply as Managed DirectX does. A product a * b must be
    /// written as a copy of a followed by Multiply(b).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        public static Matrix Identity
        {
            get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1; return m; }
        }

        float this[int r, int c]
        {
            get
            {
                switch (r * 4 + c)
                {
                    case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
                    case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
                    case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
                    case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
                }
            }
            set
            {
                switch (r * 4 + c)
                {
                    case 0: M11 = value; break; case 1: M12 = value; break; case 2: M13 = value; break; case 3: M14 = value; break;
                    case 4: M21 = value; break; case 5: M22 = value; break; case 6: M23 = value; break; case 7: M24 = value; break;
                    case 8: M31 = value; break; case 9: M32 = value; break; case 10: M33 = value; break; case 11: M34 = value; break;
                    case 12: M41 = value; break; case 13: M42 = value; break; case 14: M43 = value; break; default: M44 = value; break;
                }
            }
        }

        /// <summary>this = this * m</summary>
        public void Multiply(Matrix m)
        {
            Matrix r = new Matrix();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    float s = 0;
                    for (int k = 0; k < 4; k++) s += this[i, k] * m[k, j];
                    r[i, j] = s;
                }
            this = r;
        }

        /// <summary>In place inverse (Gauss-Jordan with partial pivoting); a singular matrix is left unchanged.</summary>
        public void Invert()
        {
            double[,] a = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++) a[i, j] = this[i, j];
                a[i, 4 + i] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (a[p, c] == 0) return;
                if (p != c) for (int j = 0; j < 8; j++) { double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
                double d = a[c, c];
                for (int j = 0; j < 8; j++) a[c, j] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c || a[r, c] == 0) continue;
                    double f = a[r, c];
                    for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j];
                }
            }
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++) this[i, j] = (float)a[i, 4 + j];
        }

        /// <summary>Replaces this with a rotation about X (D3DXMatrixRotationX).</summary>
        public void RotateX(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            this = Identity; M22 = c; M23 = s; M32 = -s; M33 = c;
        }

        public void RotateY(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            this = Identity; M11 = c; M13 = -s; M31 = s; M33 = c;
        }

        public void RotateZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            this = Identity; M11 = c; M12 = s; M21 = -s; M22 = c;
        }

        /// <summary>Replaces this with the reflection about the (normalised) plane (D3DXMatrixReflect).</summary>
        public void Reflect(Plane p)
        {
            float l = (float)Math.Sqrt(p.A * p.A + p.B * p.B + p.C * p.C);
            float a = p.A / l, b = p.B / l, c = p.C / l, d = p.D / l;
            this = Identity;
            M11 = 1 - 2 * a * a; M12 = -2 * b * a;     M13 = -2 * c * a;
            M21 = -2 * a * b;     M22 = 1 - 2 * b * b; M23 = -2 * c * b;
            M31 = -2 * a * c;     M32 = -2 * b * c;     M33 = 1 - 2 * c * c;
            M41 = -2 * a * d;     M42 = -2 * b * d;     M43 = -2 * c * d;
        }

        public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
        {
            Vector3 z = at - eye; z.Normalize();
            Vector3 x = Vector3.Cross(up, z); x.Normalize();
            Vector3 y = Vector3.Cross(z, x);
            Matrix m = Identity;
            m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
            m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
            m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
            m.M41 = -Vector3.Dot(x, eye); m.M42 = -Vector3.Dot(y, eye); m.M43 = -Vector3.Dot(z, eye);
            return m;
        }

        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
        {
            float yScale = (float)(1.0 / Math.Tan(fieldOfViewY / 2.0));
            Matrix m = new Matrix();
            m.M11 = yScale / aspectRatio;
            m.M22 = yScale;
            m.M33 = zfarPlane / (zfarPlane - znearPlane);
            m.M34 = 1;
            m.M43 = -znearPlane * zfarPlane / (zfarPlane - znearPlane);
            return m;
        }
    }

    public sealed class DXHelp
    {
        DXHelp() { }
        public static int GetTypeSize(Type type) { return Marshal.SizeOf(type); }
    }

    /// <summary>A view over locked resource memory; InternalDataPointer is the first byte.</summary>
    public unsafe class GraphicsStream : UnmanagedMemoryStream
    {
        readonly void* m_Data;
        public GraphicsStream(void* data, long length) : base((byte*)data, length, length, FileAccess.ReadWrite) { m_Data = data; }
        public void* InternalDataPointer { get { return m_Data; } }
    }

    public class DirectXException : Exception
    {
        public DirectXException() { }
        public DirectXException(string message, int errorCode) : base(message) { ErrorCode = errorCode; }
        public int ErrorCode { get; }
    }
}

namespace Microsoft.DirectX.Direct3DX
{
    // Stand-in: the program only imports this namespace; nothing from it is used.
    internal static class NamespacePlaceholder { }
}
