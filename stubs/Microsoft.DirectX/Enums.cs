// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D enums): it draws nothing.
// Only the values the program uses; numbers follow the public d3d9 headers where the code may cast them.
using System;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Every enum here is cut down to a few members, so any other Direct3D value exists only as a
    /// cast number and prints without a name; the [Flags] ones combine with | as in Managed
    /// DirectX.
    /// </summary>
    public enum Format
    {
        Unknown = 0, R8G8B8 = 20, A8R8G8B8 = 21, X8R8G8B8 = 22, R5G6B5 = 23, X1R5G5B5 = 24, A1R5G5B5 = 25,
        A4R4G4B4 = 26, X4R4G4B4 = 30, A8B8G8R8 = 32, X8B8G8R8 = 33, Yuy2 = 0x32595559,
    }
    public enum DepthFormat
    {
        Unknown = 0, D16Lockable = 70, D32 = 71, D15S1 = 73, D24S8 = 75, D24X8 = 77, D24X4S4 = 79, D16 = 80,
        D32SingleLockable = 82, D24SingleS8 = 83,
    }
    [Flags] public enum Usage { None = 0, RenderTarget = 0x1, DepthStencil = 0x2, WriteOnly = 0x8, Dynamic = 0x200, AutoGenerateMipMap = 0x400 }
    public enum Pool { Default = 0, Managed = 1 }
    [Flags] public enum LockFlags { None = 0, ReadOnly = 0x10, Discard = 0x2000 }
    [Flags] public enum VertexFormats { Position = 0x002, Transformed = 0x004, Diffuse = 0x040, Texture1 = 0x100, Texture2 = 0x200 }
    public enum PrimitiveType { LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }
    public enum MultiSampleType { None = 0, TwoSamples = 2, ThreeSamples = 3, FourSamples = 4 }
    public enum DeviceType { Hardware = 1 }
    [Flags] public enum CreateFlags { MultiThreaded = 0x4, SoftwareVertexProcessing = 0x20 }
    [Flags] public enum ClearFlags { Target = 0x1 }
    public enum SwapEffect { Discard = 1 }
    public enum PresentInterval { One = 1 }
    [Flags] public enum PresentFlag { DiscardDepthStencil = 0x2 }
    public enum ResourceType { Surface = 1, Textures = 3 }
    public enum Blend { SourceAlpha = 5, InvSourceAlpha = 6 }
    public enum Cull { None = 1 }
    public enum TextureAddress { Clamp = 3 }
    public enum TextureFilter { None = 0, Point = 1, Linear = 2 }
    public enum TextureOperation { Disable = 1, Modulate = 4, Add = 7 }
    public enum TextureArgument { Diffuse = 0, Current = 1, TextureColor = 2, TFactor = 3 }
    public enum TextureTransform { Disable = 0 }
    [Flags] public enum DrawTextFormat { NoClip = 0x100 }
    public enum FontWeight { Normal = 400 }
    public enum CharacterSet { Default = 1 }
    public enum Precision { Default = 0 }
    public enum FontQuality { Default = 0 }
    [Flags] public enum PitchAndFamily { VariablePitch = 2, FamilyModern = 0x30 }
}
