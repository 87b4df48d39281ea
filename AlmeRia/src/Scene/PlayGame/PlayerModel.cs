/*
 * Draws the player's skinned model like AnimationModel, but chooses between a stealth and a normal
 * shader technique on each draw. SetDrawParam supplies the back buffer texture and the stealth
 * flag used here. Along with the bones and transform, every effect also receives the camera
 * position, that texture and a matrix mapping the model's clip-space position onto texture
 * coordinates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
    class PlayerModel : AnimationModel
    {
        //-----------------------------------------------
        // メンバ宣言
        //-----------------------------------------------
        private Texture2D m_BackBuffer;     // ステルス時に背面表示する為のテクスチャ
        /// <summary>
        /// Defaults to the stealth technique until SetDrawParam says otherwise.
        /// </summary>
        private Boolean m_IsStealth = true; // ステルス表示を行うかどうか

        public override void Destroy()
        {
            // Only the reference is dropped; the texture is not disposed here.
            m_BackBuffer = null;
            base.Destroy();
        }

        public void SetDrawParam(Texture2D bkbuf, Boolean stealth)
        {
            m_BackBuffer = bkbuf;
            m_IsStealth = stealth;
        }

        public override void Draw(AlmeRia.Utility.Model3D.ModelCamera camera)
        {
            if (Model != null && Visible)
            {
                Matrix world = Matrix.CreateRotationY(Rotation.Y) *
                               Matrix.CreateScale(Scale) *
                               Matrix.CreateTranslation(Pos);
                Matrix world_view_projection = world * camera.View * camera.Projection;

                Matrix mtx_wvpt;

                // Scaling x and y by 0.5 (y flipped) and adding 0.5 turns clip-space -1..1 into
                // texture coordinates 0..1 after the divide by w; for example x = -1 maps to 0,
                // and y = +1 maps to 0 at the top edge.
                Matrix mtx_scl = Matrix.CreateScale(0.5f, -0.5f, 1.0f);
                Matrix mtx_tr = Matrix.CreateTranslation(0.5f, 0.5f, 0.0f);
                mtx_wvpt = world_view_projection * mtx_scl * mtx_tr;

                // ほんとはディフュージョン充てて表面散乱シミュレートしたかったんですが..
                Vector2 normalmapparam = new Vector2(0.078125f, 0.1388889f);
                // Stays 1.0 for the normal technique, so the model's Alpha only takes effect when
                // stealth is on.
                float stealthalpha = 1.0f;

                // ボーン構造にのっとりつつメッシュを適切に配置して描画します。
                foreach (ModelMesh mesh in Model.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        // ステルスシェーディング使用する場合
                        if (m_IsStealth)
                        {
                            effect.CurrentTechnique = effect.Techniques["StealthSkinnedModelTechnique"];
                            stealthalpha = Alpha;
                        }
                        else
                        {
                            effect.CurrentTechnique = effect.Techniques["SkinnedModelTechnique"];
                        }

                        effect.Parameters["Bones"].SetValue(m_Bones);
                        effect.Parameters["WVP"].SetValue(world_view_projection);
                        effect.Parameters["Alpha"].SetValue(stealthalpha);
                        effect.Parameters["WVPT"].SetValue(mtx_wvpt);
                        effect.Parameters["CamPos"].SetValue(camera.Pos);
                        effect.Parameters["BackBuffer"].SetValue(m_BackBuffer);
                        effect.Parameters["Param"].SetValue(normalmapparam);
                    }
                    mesh.Draw();
                }
            }
        }
    }
}
