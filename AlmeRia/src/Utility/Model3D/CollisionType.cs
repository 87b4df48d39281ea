namespace AlmeRia.Utility.Model3D
{
    /// <summary>
    /// 当たり判定の形状
    /// </summary>
    public enum CollisionType
    {
        /// <summary>
        /// Box is zero, so a default CollisionType is Box.
        /// </summary>
        Box = 0,    // 箱
        Sphere      // 球
    }
}
