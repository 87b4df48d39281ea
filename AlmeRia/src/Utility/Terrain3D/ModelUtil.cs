using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia.Utility.Terrain3D
{
    /// <summary>
    /// モデル関連の補助
    /// </summary>
    static class ModelUtil
    {
        /// <summary>
        /// メッシュ名を取得
        /// </summary>
        /// <param name="mesh">メッシュ</param>
        /// <returns>メッシュ名</returns>
        public static string GetMeshName(ModelMesh mesh)
        {
            return mesh.Name;
        }
    }
}
