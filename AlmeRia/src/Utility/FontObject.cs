/*
 * Draws a string as one sprite per character, using textures from a FontObjectResource. One of the
 * Initialize overloads must run first, since it creates the fixed pool of sprites and a sprite
 * layer holding them. Setting String gives each pooled sprite the texture for its character. Draw
 * then lays the characters out left to right from Pos and draws the layer. Destroy detaches and
 * releases the pool.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeRia.Utility.Sprite;
/// ***********************************************
/// フォントオブジェクト
/// ***********************************************
namespace AlmeRia.Utility
{
    /// <summary>
    /// フォント クラス (配布)
    /// </summary>
    class FontObject
    {
        //================================================
        // メンバ変数

        FontObjectResource m_Resource = null;

        /// <summary>文字列</summary>
        string dispstring = "";
        /// <summary>文字スプライト</summary>
        SpriteObj[] m_SprChara=null;
  
        //================================================
        // メンバプロパティ

        /// <summary>文字列</summary>
        public string String
        {
            // Only the first dispstring.Length sprites are placed; sprites past that lose their
            // texture, so nothing of a longer earlier string stays drawn.
            get { return  dispstring; }
            // Throws when the new text is longer than the sprite pool, whose size Initialize
            // fixes.
            set {
                // バッファあふれ
                if (m_SprChara.Length < value.Length)
                    throw new Exception("fontobject out of bounds");

                // 値を更新する
                dispstring = value;

                // A character that has no texture in the resource gets null, which leaves a blank
                // in the row.
                for (int i = 0; i < m_SprChara.Length; i++)
                    m_SprChara[i].ResetResource(i < dispstring.Length ? m_Resource[value[i]] : null);
            }
        }

        /// <summary>文字列座標</summary>
        public Vector2 Pos { get; set; }
        /// <summary>文字列拡大率</summary>
        public Vector2 Scale { get; set; }
        /// <summary>描画/非描画</summary>
        public bool Visible { get; set; }

        /// <summary>スプライトレイヤー</summary>
        SpriteLayer m_SpriteLayer=null;

        //================================================
        // メンバ関数

        /// <summary>
        /// リソース初期化
        /// </summary>
        /// <param name="game">依存関係情報</param>
        /// <param name="resource">素材</param>
        /// <param name="capacity">最大文字数</param>
        public void Initialize(Game            game,
                               FontObjectResource resource,
                               int             capacity)
        {
            // 材料
            m_Resource = resource;
            // 空のスプライトを作っておく
            m_SprChara = new SpriteObj[capacity];
            // Creates a pool of capacity sprites, none with a texture. String stays empty until it
            // is set, so nothing is placed.
            for (int i = 0; i < capacity; i++) {
                m_SprChara[i] = new SpriteObj(null);
            }
            // レイヤーに登録する
            m_SpriteLayer = new SpriteLayer(game.GraphicsDevice);
            m_SpriteLayer.Entry(m_SprChara);

            // Scale keeps its default of (0, 0) here. Draw uses it for both spacing and sprite
            // size, so callers must set Scale before drawing.
            Visible = true;
        }
        /// <summary>
        /// リソース登録
        /// </summary>
        /// <param name="game"></param>
        /// <param name="resource"></param>
        /// <param name="initstring"></param>
        public void Initialize(Game game, FontObjectResource resource, string initstring)
        {
            // 材料
            m_Resource = resource;
            // 空のスプライトを作っておく
            m_SprChara = new SpriteObj[initstring.Length];
            // The pool is sized to initstring, so a later String value may not be longer than it.
            for (int i = 0; i < initstring.Length; i++)
            {
                m_SprChara[i] = new SpriteObj(null);
            }
            // レイヤーに登録する
            m_SpriteLayer = new SpriteLayer(game.GraphicsDevice);
            m_SpriteLayer.Entry(m_SprChara);

            String = initstring;
            Visible = true;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public void Destroy()
        {
            // The sprites leave the layer before their textures and references are released.
            m_SpriteLayer.Leave(m_SprChara);
            m_SpriteLayer = null;

            for (int i = 0; i < m_SprChara.Length; i++) {
                m_SprChara[i].ResetResource(null);
                m_SprChara[i] = null;
            }
            m_SprChara = null;

            m_Resource = null;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="gametime">タイム</param>
        public void Draw(GameTime gametime)
        {
            if (Visible)
            {
                // The character pitch is FontWide scaled by Scale.X. Example: FontWide 40 with
                // Scale (0.5, 0.5) puts character i at Pos.X + 20·i.
                float space = m_Resource.FontWide * Scale.X;
                for (int i = 0; i < dispstring.Length; i++)
                {
                    m_SprChara[i].Pos = new Vector2(Pos.X + i * space, Pos.Y);
                    m_SprChara[i].Scale = Scale;
                }
                m_SpriteLayer.Draw(gametime);
            }

        }
    }
}
