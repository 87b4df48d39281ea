/*
 * Pairs a BasicModel with a BoundingSphere for the model viewer and exposes them as a position on
 * the ground plane and a single uniform scale. Pos maps its 2D X and Y onto the model's X and Z,
 * keeps the model's height, and moves the sphere's center with it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.ModelCheck
{
    /// <summary>
    /// モデルビューワで使用するクラス
    /// </summary>
    class CheckObject
    {
        #region Public Variable

        public BasicModel ObjectModel;  // モデルデータ
        public BoundingSphere Collision;// 当たり判定
        #endregion Publick Variable

        #region Property

        // 本来はカプセル当たり判定だが、とりあえず
        public Vector2 Pos
        {
            // The 2D Y component is the model's Z, so height is never visible through this
            // property.
            get { return new Vector2( ObjectModel.Pos.X, ObjectModel.Pos.Z ); }
            set
            {
                ObjectModel.Pos = new Vector3( value.X, ObjectModel.Pos.Y, value.Y );
                // Collision is a struct field, so its Center is set in place; the sphere follows
                // only moves made through Pos, and its radius is not touched here.
                Collision.Center = ObjectModel.Pos;
            }
        }
        // スケールは同じにする
        public float Scale
        {
            // Reading X alone is enough because the setter writes the same value to all three
            // axes.
            get { return ObjectModel.Scale.X; }
            set
            {
                ObjectModel.Scale = new Vector3( value );
            }
        }
        #endregion Property


        #region Public Method

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CheckObject()
        {
            ObjectModel = new BasicModel();
        }

        #endregion Public Method
    }
}
