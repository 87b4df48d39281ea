/*
 * Draws one flat quad in 3D with a BasicEffect, using the camera's view and projection and the
 * plane's own World matrix, optionally textured and tinted by a vertex colour. Initialize stores
 * the device and texture, builds the effect, vertex declaration and a four-vertex buffer, then
 * calls ResetForm to fill the buffer; it must come before Draw or ResetForm. SizeH, SizeV, SrcRect
 * and Color only reach the GPU through ResetForm, so changing them needs another ResetForm call.
 * World, Alpha and Visible are read on every Draw. Destroy disposes the device resources but not
 * the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using AlmeRia.Utility;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Utility.Primitive3D
{
    /// <summary>
    /// プリミティブ板ポリ
    /// </summary>
    class PrimitivePlane
    {
        /// <summary>
        /// 横サイズ
        /// </summary>
        public float SizeH { get; set; }
        /// <summary>
        /// 縦サイズ
        /// </summary>
        public float SizeV { get; set; }
        /// <summary>
        /// 矩形
        /// </summary>
        public Rectangle SrcRect { get; set; }
        /// <summary>
        /// 色情報
        /// </summary>
        public Color Color { get; set; }
        /// <summary>
        /// ワールド行列
        /// </summary>
        public Matrix World { get; set; }
        /// <summary>
        /// アルファ値
        /// </summary>
        public float Alpha { get; set; }
        /// <summary>
        /// 表示設定
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Device stored by Initialize and used both for building resources and for drawing. It is
        /// null until Initialize runs.
        /// </summary>
        private GraphicsDevice      m_GraphicsDevice;
        //頂点フォーマット    
        private VertexDeclaration   m_VertexDeclaration;
        //バーテックスバッファ
        private VertexBuffer        m_VertexBuffer;
		private BasicEffect 		m_BasicEffect;
        //テクスチャ格納用
		private Texture2D           m_Texture;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrimitivePlane()
        {
            SizeH = 10.0f;
            SizeV = 10.0f;
            // Stays empty until Initialize is given a texture, which replaces it with the full
            // texture area.
            SrcRect = Rectangle.Empty;
            Color = Color.White;
            // A translation by zero is the identity matrix, so the plane starts at the origin.
            World = Matrix.CreateTranslation(Vector3.Zero);
            Alpha = 1.0f;
            Visible = true;

            m_GraphicsDevice = null;
            m_VertexDeclaration = null;
            m_VertexBuffer = null;
            m_BasicEffect = null;
            m_Texture = null;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns></returns>
        public virtual bool Initialize(GraphicsDevice grpdev,Texture2D tex)
        {
            m_Texture = tex;
            m_GraphicsDevice = grpdev;

            //エフェクトの取得
            m_BasicEffect = new BasicEffect(m_GraphicsDevice, null);
            // With vertex colour enabled, Color multiplies the texture sample, so White leaves the
            // texture unchanged.
            m_BasicEffect.VertexColorEnabled = true;

            //ＵＶの取得
          
            if (m_Texture != null)
            {
                // Initialize always resets SrcRect to the whole texture, overwriting any value set
                // earlier.
                SrcRect = new Rectangle(0, 0, m_Texture.Width, m_Texture.Height);
                m_BasicEffect.Texture = m_Texture;
                m_BasicEffect.TextureEnabled = true;
            }
            
            //頂点フォーマット
            m_VertexDeclaration = new VertexDeclaration(m_GraphicsDevice,
                VertexPositionColorTexture.VertexElements);
            //バーテックスバッファ
            m_VertexBuffer = new VertexBuffer(m_GraphicsDevice,
                VertexPositionColorTexture.SizeInBytes * 4,BufferUsage.None);
            //デフォルトサイズと色セット
            ResetForm();

            return true;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public virtual void Destroy()
        {
			// The device resources are disposed, the texture is left to its owner. Draw called
			// after Destroy would hit null fields.
			m_VertexBuffer.Dispose();
			m_VertexBuffer = null;

            m_VertexDeclaration.Dispose();
            m_VertexDeclaration = null;

            m_BasicEffect.Dispose();
            m_BasicEffect = null;

            m_Texture = null;

            m_GraphicsDevice = null;

        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gametime"></param>
        public virtual void Update(GameTime gametime)
        {
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="camera"></param>
		public virtual void Draw(ModelCamera camera)
		{
            //表示設定がOFFの場合なにもしない
            if (!Visible)
            {
                return;
            }

            //頂点フォーマットの設定設定    
            m_GraphicsDevice.VertexDeclaration = m_VertexDeclaration;

            //頂点ソース設定
            m_GraphicsDevice.Vertices[0].SetSource(m_VertexBuffer, 0,VertexPositionColorTexture.SizeInBytes);

            //ワールド行列のセット
			m_BasicEffect.World = World;
            //カメラのビュー関係値のセット
			m_BasicEffect.View = camera.View;
			// Alpha is applied per draw through the effect, so changing it needs no buffer
			// rebuild.
			m_BasicEffect.Projection = camera.Projection;
            m_BasicEffect.Alpha = Alpha;

            m_BasicEffect.Begin();
            foreach (EffectPass pass in m_BasicEffect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // Two strip triangles use vertices 0,1,2 and 1,2,3. With the corner order
                // top-left, top-right, bottom-left, bottom-right, they cover the whole quad.
                m_GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleStrip,0, 2);
                pass.End();
            }
            m_BasicEffect.End();
		}

        /// <summary>
        /// サイズと色のリセットしつつバッファセットへごあんなーい
        /// </summary>
        public virtual void ResetForm()
        {
            VertexPositionColorTexture[] vertexpostex = new VertexPositionColorTexture[4];
            for (int i = 0; i < vertexpostex.Length; i++)
            {
                vertexpostex[i] = new VertexPositionColorTexture();
            }
            // Halving centres the quad on its local origin. The default 10 by 10 gives corners at
            // plus or minus 5.
            float SizeH2 = SizeH / 2.0f;
            float SizeV2 = SizeV / 2.0f;
            vertexpostex[0].Position = new Vector3(-SizeH2, +SizeV2, 0.0f);
            vertexpostex[1].Position = new Vector3(+SizeH2, +SizeV2, 0.0f);
            vertexpostex[2].Position = new Vector3(-SizeH2, -SizeV2, 0.0f);
            vertexpostex[3].Position = new Vector3(+SizeH2, -SizeV2, 0.0f);

            // Without a texture, the texture coordinates keep their default of zero and only the
            // colour matters.
            if (m_Texture != null)
            {
                // UVs are pixel edges divided by texture size. For a 256 by 128 texture with
                // SrcRect (64, 0, 64, 128): u0 = 0.25, u1 = 0.5, v0 = 0, v1 = 1.
                float u0 = (float)SrcRect.X / (float)m_Texture.Width;
                float v0 = (float)SrcRect.Y / (float)m_Texture.Height;
                float u1 = (float)(SrcRect.X + SrcRect.Width) / (float)m_Texture.Width;
                float v1 = (float)(SrcRect.Y + SrcRect.Height) / (float)m_Texture.Height;
                vertexpostex[0].TextureCoordinate = new Vector2(u0, v0);
                vertexpostex[1].TextureCoordinate = new Vector2(u1, v0);
                vertexpostex[2].TextureCoordinate = new Vector2(u0, v1);
                vertexpostex[3].TextureCoordinate = new Vector2(u1, v1);
            }
            vertexpostex[0].Color = Color;
            vertexpostex[1].Color = Color;
            vertexpostex[2].Color = Color;
            vertexpostex[3].Color = Color;
            // This replaces the whole buffer, which must already exist from Initialize.
            m_VertexBuffer.SetData(vertexpostex);
        }
    }
 
}
