// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics enumerations: the values the game uses, with
// XNA's numbers.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None = 0,
        AlphaBlend = 1,
        Additive = 2,
    }

    public enum SpriteSortMode
    {
        Deferred = 0,
        Immediate = 1,
        Texture = 2,
        BackToFront = 3,
        FrontToBack = 4,
    }

    public enum SaveStateMode
    {
        None = 0,
        SaveState = 1,
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 256,
    }

    /// <summary>
    /// Only two surface formats exist here; XNA defines many more.
    /// </summary>
    public enum SurfaceFormat
    {
        Color = 1,
        Bgr32 = 2,
    }

    public enum RenderTargetUsage
    {
        DiscardContents = 0,
        PreserveContents = 1,
        PlatformContents = 2,
    }

    public enum PrimitiveType
    {
        PointList = 1,
        LineList = 2,
        LineStrip = 3,
        TriangleList = 4,
        TriangleStrip = 5,
        TriangleFan = 6,
    }

    public enum CullMode
    {
        None = 1,
        CullClockwiseFace = 2,
        CullCounterClockwiseFace = 3,
    }

    [Flags]
    public enum BufferUsage
    {
        None = 0,
        WriteOnly = 8,
    }

    public enum VertexElementFormat
    {
        Single = 0,
        Vector2 = 1,
        Vector3 = 2,
        Vector4 = 3,
        Color = 4,
    }

    public enum VertexElementMethod
    {
        Default = 0,
    }

    public enum VertexElementUsage
    {
        Position = 0,
        Normal = 3,
        TextureCoordinate = 5,
        Color = 10,
    }
}
