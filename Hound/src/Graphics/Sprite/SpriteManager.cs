/*
 * Owns a list of layers as a game component: each layer is initialized when added and disposed
 * together with the manager. Every Update and Draw sorts a fresh copy of the list by Priority, so
 * priority changes apply from the next frame. Only enabled layers update, and only layers that are
 * both enabled and visible draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hound.Graphics.Sprite
{
    /// <summary>
    /// レイヤーを管理し、Priority の小さい順に更新、描画します。
    /// 後から描画するレイヤーほど手前に表示されます。
    /// </summary>
    public class SpriteManager : DrawableGameComponent
    {
        /// <summary>管理しているレイヤー</summary>
        private List<Layer> layers = new List<Layer>();


        /// <summary>SpriteManager クラスのインスタンスを初期化します</summary>
        public SpriteManager(Game game)
            : base(game)
        {
        }


        /// <summary>レイヤーを追加し、初期化します</summary>
        public void AddLayer(Layer layer)
        {
            if (layer == null) { throw new ArgumentNullException("layer"); }
            // The layer is initialized before it is listed, so it never takes part in an update or
            // draw uninitialized.
            layer.Initialize(this);
            layers.Add(layer);
        }

        /// <summary>レイヤーを解放します</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Layer layer in layers)
                {
                    layer.Dispose();
                }
                layers.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>有効なレイヤーを Priority 順に更新します</summary>
        public override void Update(GameTime gameTime)
        {
            foreach (Layer layer in SortedLayers())
            {
                if (layer.IsEnable) { layer.Update(gameTime); }
            }
            base.Update(gameTime);
        }

        /// <summary>有効で表示するレイヤーを Priority 順に描画します</summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (Layer layer in SortedLayers())
            {
                if (layer.IsEnable && layer.IsVisible) { layer.Draw(gameTime); }
            }
            base.Draw(gameTime);
        }

        /// <summary>Priority 順 (同じなら追加順) に並べたレイヤーの一覧を作ります</summary>
        private List<Layer> SortedLayers()
        {
            // OrderBy keeps equal priorities in insertion order, and ToList takes a snapshot, so
            // the loops keep working if a layer is added while they run.
            return layers.OrderBy(layer => layer.Priority).ToList();
        }
    }
}
