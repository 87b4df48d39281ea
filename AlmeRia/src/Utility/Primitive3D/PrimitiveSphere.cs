/*
 * Holds a sphere's radius, colour and alpha together with the graphics device it will use;
 * Initialize only stores that device and always returns true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia.Utility.Primitive3D
{
    //==========================================================
    //
    //プリミティブ球クラスの定義（Define PrimitiveSphere class）
    //
    //==========================================================
    class PrimitiveSphere
    {
        //メンバ変数
        private GraphicsDevice          m_GraphicsDevice;

        //プロパティ
        public float Radius { get; set; }
        public Color Color { get; set; }
        public float Alpha { get; set; }

        //----------------------------------------------------------
        //［ 機能 ］コンストラクタ
        //［ 引数 ］なし
        //----------------------------------------------------------
        public PrimitiveSphere()
        {
            // Defaults are a unit radius, white and fully opaque; the device stays null until
            // Initialize is called.
            Radius = 1.0f;
            Color = Color.White;
            Alpha = 1.0f;

            m_GraphicsDevice = null;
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

            // The base version has no failing case; it is virtual so subclasses can extend it.
            return true;
        }
    }
}
