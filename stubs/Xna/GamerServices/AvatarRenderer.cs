// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.AvatarRenderer: loaded at once, keeps its
// matrices and draws nothing.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarRenderer
    {
        /// <summary>
        /// The number of bones of an avatar skeleton.
        /// </summary>
        public const int BoneCount = 71;

        public AvatarRenderer(AvatarDescription avatarDescription, bool useLoadingEffect)
        {
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
        }

        public bool IsLoaded { get { return true; } }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }
    }
}
