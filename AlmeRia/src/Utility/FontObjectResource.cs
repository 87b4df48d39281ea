/*
 * Loads textures for A to Z plus comma and period, and hands them out by character to FontObject.
 * Load must run before the indexer, IsContainsKey, FontWide or FontHeight are used, since it
 * creates the dictionary and measures the glyphs. Unload disposes the textures and the content
 * manager, after which Load can run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
/// ***********************************************
/// フォントオブジェクト リソース
/// ***********************************************
namespace AlmeRia.Utility
{
    /// <summary>
    /// フォント 材料クラス (配布)
    /// </summary>
    class FontObjectResource
    {
        //================================================
        // メンバ変数

        /// <summary>コンテントマネージャー</summary>
        ContentManager m_ContentManager = null;

        /// <summary>文字列テクスチャ</summary>
        Dictionary<char, Texture2D> m_TexAlphabet  =null;

        //================================================
        // メンバプロパティ

        /// <summary>フォント幅</summary>
        public int FontWide { get; private set; }
        /// <summary>フォント高さ</summary>
        public int FontHeight { get; private set; }
        /// <summary>文字列テクスチャ</summary>
        public Texture2D this[char c]
        {
            // Returns null rather than throwing for a character that was not loaded, such as a
            // lowercase letter or a space.
            get {
                // マップ中に無いキー
                if (!m_TexAlphabet.ContainsKey(c)) return null;
                return m_TexAlphabet[c];
            }
        }
        //================================================
        // メンバ関数    

        /// <summary>
        /// リソース読込
        /// </summary>
        /// <param name="game">読込コンテキスト</param>
        public void Load(Game game)
        {
            // The check on the manager being null means repeated calls load only once until Unload
            // is called.
            if (m_ContentManager == null)
            {
                // フォント幅
                FontWide=0;
                FontHeight=0;
                // コンテントマネージャの生成
                m_ContentManager = new ContentManager(game.Services, game.Content.RootDirectory);

                // テクスチャマップの生成
                m_TexAlphabet = new Dictionary<char, Texture2D>(28);

                // Loads 'A' through 'Z' from 0x41 upward and tracks the largest glyph width and
                // height.
                for (int i = 0; i < 26; i++)
                {
                    char c = (char)(0x41 + i);
                    m_TexAlphabet.Add(
                        c,
                        m_ContentManager.Load<Texture2D>("Image/Alphabet/font_" + c)
                    );
                    FontWide   = Math.Max(FontWide,   m_TexAlphabet[c].Width);
                    FontHeight = Math.Max(FontHeight, m_TexAlphabet[c].Height);
                }
                // The comma and period are added after the loop, so they do not affect FontWide or
                // FontHeight.
                m_TexAlphabet.Add(',',m_ContentManager.Load<Texture2D>("Image/Alphabet/font_konma"));
                m_TexAlphabet.Add('.',m_ContentManager.Load<Texture2D>("Image/Alphabet/font_piriodo"));

                // Shrinks the character cell to 80%, so characters sit closer than the widest
                // glyph. Example: a 50-pixel width gives 40; results are truncated toward zero.
                FontWide = (int)(FontWide*0.8f);
                FontHeight = (int)(FontHeight*0.8f);
            }            
        }

        /// <summary>
        /// リソース破棄
        /// </summary>
        public void Unload()
        {
            if (m_ContentManager != null)
            {
                // The textures are copied to an array before each one is disposed, and the
                // dictionary is cleared afterwards.
                foreach (Texture2D file in m_TexAlphabet.Values.ToArray())
                {
                    file.Dispose();
                }
                m_TexAlphabet.Clear();
                m_TexAlphabet = null;
                // コンテントマネージャをアンロードする
                m_ContentManager.Unload();
                m_ContentManager.Dispose();
                m_ContentManager = null;
            }
        }

        /// <summary>
        /// マップ中に　指定キー文字の存在
        /// </summary>
        /// <param name="c">キー文字</param>
        /// <returns></returns>
        public bool IsContainsKey(char c)
        {
            // Load must have run first, since the dictionary is null before it.
            return m_TexAlphabet.ContainsKey(c);
        }
    }
}
