/*
 * Abstract base holding a model reference plus the position, scale, rotation, alpha and visibility
 * that subclasses read when drawing. Initialize attaches the model and rejects null; Destroy drops
 * the reference; Update and Draw are left to subclasses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia.Utility.Model3D
{
    //-----------------------------------------------
    // モデルの基底クラス
    //-----------------------------------------------
    abstract class ModelBase
    {
        //-----------------------------------------------
        // プロパティ
        //-----------------------------------------------
        public Model Model { get; protected set; }       // モデル
        public Vector3 Pos { get; set; }            // 位置
        public Vector3 Scale { get; set; }          // 拡大率
        /// <summary>
        /// The shown Draw overrides read only Rotation.Y, so X and Z have no effect there.
        /// </summary>
        public Vector3 Rotation { get; set; }       // 回転
        public float Alpha { get; set; }            // アルファ
        public bool Visible { get; set; }           // 可視判定

        //-----------------------------------------------
        // コンストラクタ
        //-----------------------------------------------
        public ModelBase()
        {
            Model = null;
            Pos = Vector3.Zero;
            // Starts at One so an untouched model draws at its natural size; a zero component
            // would flatten it.
            Scale = Vector3.One;
            Rotation = Vector3.Zero;
            Alpha = 1.0f;
            // The shown Draw overrides skip the model when Visible is false or Model is null.
            Visible = true;
        }

        //-----------------------------------------------
        // 初期化処理
        //-----------------------------------------------
        public virtual Boolean Initialize(Model mdl)
        {
            // This base version either throws here or returns true, so a false result can only
            // come from an override.
            if (mdl == null)
            {
                throw new Exception("model data is null");
            }
            Model = mdl;

            return true;
        }

        //-----------------------------------------------
        // 解放処理
        //-----------------------------------------------
        public virtual void Destroy()
        {
            // Once Model is null, the shown Draw overrides skip drawing.
            Model = null;
        }

        //-----------------------------------------------
        // 更新処理
        //-----------------------------------------------
        public abstract void Update(GameTime gametime);

        //-----------------------------------------------
        // 描画処理
        //-----------------------------------------------
        public abstract void Draw(ModelCamera camera);
    }
}
