// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.SpriteFont: no glyph images; the printable ASCII
// characters, each GlyphWidth wide, lines LineSpacing apart.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class SpriteFont
    {
        /// <summary>The advance of every glyph, in pixels.</summary>
        internal const int GlyphWidth = 16;

        private static readonly ReadOnlyCollection<char> s_Characters = MakeCharacters();

        private int m_LineSpacing = 32;

        internal SpriteFont()
        {
        }

        public ReadOnlyCollection<char> Characters { get { return s_Characters; } }

        public int LineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }

        /// <summary>
        /// Width: the longest line, GlyphWidth per character; height: LineSpacing per line.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            if (text == null) { throw new ArgumentNullException("text"); }
            if (text.Length == 0) { return Vector2.Zero; }
            string[] lines = text.Replace("\r", "").Split('\n');
            float width = 0.0f;
            foreach (string line in lines)
            {
                width = Math.Max(width, line.Length * GlyphWidth);
            }
            return new Vector2(width, lines.Length * m_LineSpacing);
        }

        private static ReadOnlyCollection<char> MakeCharacters()
        {
            List<char> characters = new List<char>();
            for (char c = ' '; c <= '~'; c++)
            {
                characters.Add(c);
            }
            return characters.AsReadOnly();
        }
    }
}
