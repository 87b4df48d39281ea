/*
 * One debug menu line. It stores text, raises Selected when OnSelectEntry is called, and draws
 * itself with the menu's sprite batch and font, highlighted while selected. Update does nothing
 * here; subclasses override it, Draw and GetHeight to add behaviour.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hound.Debug
{
    /// <summary>デバッグメニューの項目を定義します</summary>
    public class MenuEntry
    {
        /// <summary>選択されている項目の色</summary>
        private static readonly Color selectedcolor = new Color(255, 255, 0, 255);

        /// <summary>項目の文字列</summary>
        private string text;

        /// <summary>項目の文字列を取得、設定します</summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>項目が選択されたときに発生します</summary>
        public event EventHandler<EventArgs> Selected;


        /// <summary>MenuEntry クラスのインスタンスを初期化します</summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }


        /// <summary>Selected イベントを発生させます</summary>
        protected internal virtual void OnSelectEntry()
        {
            if (Selected != null)
            {
                // Handlers are called only when at least one is attached; with none, selecting the
                // entry does nothing.
                Selected(this, EventArgs.Empty);
            }
        }

        /// <summary>項目の更新を行います (派生クラスで選択状態に応じた処理を行います)</summary>
        public virtual void Update(bool selected, GameTime gameTime)
        {
        }

        /// <summary>メニューのスプライトバッチとフォントで項目の文字列を描画します</summary>
        public virtual void Draw(DebugMenu menu, Vector2 position, bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? selectedcolor : Color.White;
            menu.SpriteBatch.DrawString(menu.Font, text, position, color);
        }

        /// <summary>項目の高さを取得します</summary>
        public virtual int GetHeight(DebugMenu menu)
        {
            // The height is the measured text height cut down to a whole pixel, so multi-line text
            // takes more room.
            return (int)menu.Font.MeasureString(text).Y;
        }
    }
}
