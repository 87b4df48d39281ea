/*
 * Base for sprites drawn by a layer: the layer calls InternalUpdate and InternalDraw, which
 * forward to the abstract Update and Draw. Each update first records the calling layer and parent,
 * so Layer and Parent are null before the first update and hold the values from the latest one
 * after it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hound.Graphics.Sprite
{
    /// <summary>
    /// レイヤーに置くスプライトのノードの基本クラスです。
    /// Layer から更新、描画を呼ばれます。
    /// </summary>
    public abstract class Node
    {
        /// <summary>このノードを更新したレイヤー</summary>
        private Layer layer;
        /// <summary>親のノード</summary>
        private Node parent;

        /// <summary>このノードを更新したレイヤーを取得します</summary>
        public Layer Layer
        {
            get { return layer; }
        }
        /// <summary>親のノードを取得します (レイヤー直下なら null)</summary>
        public Node Parent
        {
            get { return parent; }
        }


        /// <summary>更新処理を行います</summary>
        protected abstract void Update(GameTime gametime);
        /// <summary>描画処理を行います (spritebatch は Begin 済みです)</summary>
        protected abstract void Draw(SpriteBatch spritebatch, GameTime gametime);


        /// <summary>レイヤーと親を覚えてから更新処理を行います</summary>
        internal void InternalUpdate(Layer layer, Node parent, GameTime gametime)
        {
            this.layer = layer;
            this.parent = parent;
            // They are set before Update runs so the override can already read Layer and Parent.
            Update(gametime);
        }
        /// <summary>描画処理を行います</summary>
        internal void InternalDraw(SpriteBatch spritebatch, GameTime gametime)
        {
            Draw(spritebatch, gametime);
        }
    }
}
