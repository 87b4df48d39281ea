/*
 * Draws a single 3D line segment in one colour, from the local origin along Direction for Length
 * units, using BasicEffect with vertex colours. Initialize creates the effect and a two-vertex
 * buffer, then fills the buffer through ResetForm. Draw applies World, the camera's view and
 * projection and Alpha, then draws one line. The endpoint and colour are stored in the buffer, so
 * changes to Direction, Length or Color show only after ResetForm runs again, while World, Alpha
 * and Visible take effect on the next Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlmeRia.Utility.Model3D;
using AlmeRia.Utility.Manager;

namespace AlmeRia.Utility.Primitive3D
{
    //==========================================================
    //
    //プリミティブレイクラスの定義（Define PrimitiveRay class）
    //
    //==========================================================
    class PrimitiveRay
    {
        //メンバ変数
        private GraphicsDevice          m_GraphicsDevice;
        private VertexDeclaration       m_VertexDeclaration;
        private VertexBuffer            m_VertexBuffer;
        private BasicEffect             m_BasicEffect;

        //プロパティ
        public float Length { get; set; }
        /// <summary>
        /// Multiplied by Length as given, so a non-unit vector also scales the ray; Direction,
        /// Length and Color are read only by ResetForm.
        /// </summary>
        public Vector3 Direction { get; set; }
        public Color Color { get; set; }
        public Matrix World { get; set; }
        public float Alpha { get; set; }
        public bool Visible { get; set; }

        //----------------------------------------------------------
        //［ 機能 ］コンストラクタ
        //［ 引数 ］なし
        //----------------------------------------------------------
        public PrimitiveRay()
        {
            // The defaults give an opaque, visible white ray 100 units up the Y axis from the
            // origin; no device objects exist until Initialize runs.
            Length = 100.0f;
            Direction = Vector3.Up;
            Color = Color.White;
            World = Matrix.CreateTranslation(Vector3.Zero);
            Alpha = 1.0f;
            Visible = true;

            m_GraphicsDevice = null;
            m_VertexDeclaration = null;
            m_VertexBuffer = null;
            m_BasicEffect = null;
        }

        //----------------------------------------------------------
        //［ 機能 ］初期化する
        //［ 引数 ］grpdev:グラフィックデバイス
        //［ 返値 ］初期化結果
        //----------------------------------------------------------
        public virtual bool Initialize( GraphicsDevice grpdev )
        {
            //グラフィックデバイスの保存
            m_GraphicsDevice = grpdev;

            //プリミティブ用エフェクトの生成
            m_BasicEffect = new BasicEffect( m_GraphicsDevice, null );
            m_BasicEffect.VertexColorEnabled = true;
            
            //プリミティブ用頂点バッファ生成
            m_VertexDeclaration = new VertexDeclaration( m_GraphicsDevice, VertexPositionColor.VertexElements );
            // Room for exactly two VertexPositionColor vertices, the start and end of the line.
            m_VertexBuffer = new VertexBuffer( m_GraphicsDevice, VertexPositionColor.SizeInBytes * 2, BufferUsage.None );

            // The buffer is filled at once, so Draw works right after Initialize with the current
            // property values.
            ResetForm();

            return true;
        }

        //----------------------------------------------------------
        //［ 機能 ］破棄する
        //［ 引数 ］なし
        //----------------------------------------------------------
        public virtual void Destroy()
        {
            // The effect, declaration and buffer are disposed before their references are dropped.
            m_VertexBuffer.Dispose();
            m_VertexBuffer = null;
            m_VertexDeclaration.Dispose();
            m_VertexDeclaration = null;
            m_BasicEffect.Dispose();
            m_BasicEffect = null;
            // Destroy expects Initialize to have run, and Initialize must run again before the
            // next Draw.
            m_GraphicsDevice = null;
        }

        //----------------------------------------------------------
        //［ 機能 ］更新する
        //［ 引数 ］gametime:ゲーム時間
        //----------------------------------------------------------
        public virtual void Update( GameTime gametime )
        {
        }

        //----------------------------------------------------------
        //［ 機能 ］描画する
        //［ 引数 ］camera:カメラになる3Dオブジェクト
        //----------------------------------------------------------
        public virtual void Draw( ModelCamera camera )
        {
            //表示をしない場合
            if( Visible == false )
            {
                return;
            }

            //プリミティブ用頂点バッファをグラフィックのデータストリームに入力
            m_GraphicsDevice.VertexDeclaration = m_VertexDeclaration;
            // Stream 0 reads the buffer from offset 0, with a stride of one vertex.
            m_GraphicsDevice.Vertices[ 0 ].SetSource( m_VertexBuffer, 0, VertexPositionColor.SizeInBytes );

            //エフェクトを設定
            m_BasicEffect.World = World;
            m_BasicEffect.View = camera.View;
            m_BasicEffect.Projection = camera.Projection;
            // Alpha is applied through the effect on every draw, on top of the vertex colour.
            m_BasicEffect.Alpha = Alpha;

            // Begin the effect.
            m_BasicEffect.Begin();
            foreach( EffectPass Pass in m_BasicEffect.CurrentTechnique.Passes )
            {
                // Begin the pass.
                Pass.Begin();
                // A LineList with one primitive uses exactly the two vertices in the buffer.
                m_GraphicsDevice.DrawPrimitives( PrimitiveType.LineList, 0, 1 );
                // End the pass.
                Pass.End();
            }
            // End the effect.
            m_BasicEffect.End();
        }

        //----------------------------------------------------------
        //［ 機能 ］レイを作成する
        //［ 引数 ］なし
        //----------------------------------------------------------
        public virtual void ResetForm()
        {
            //頂点情報
            VertexPositionColor[] VertexData = new VertexPositionColor[2];
            for( int count = 0; count < VertexData.Length; count++ )
            {
                VertexData[ count ] = new VertexPositionColor();
            }
            VertexData[ 0 ].Position = new Vector3( 0.0f, 0.0f, 0.0f );
            // With the defaults, Direction (0,1,0) times Length 100 puts the end at (0,100,0), and
            // World in Draw then places the line in the scene.
            VertexData[ 1 ].Position = Direction * Length;
            VertexData[ 0 ].Color = Color;
            VertexData[ 1 ].Color = Color;
            // Overwrites the whole buffer, so both vertices always carry the current Direction,
            // Length and Color.
            m_VertexBuffer.SetData( VertexData );
        }
    }
}
