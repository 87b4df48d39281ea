/*
 * A sprite layer that holds one Node tree, a SpriteBatch and a viewport-sized render target; the
 * SpriteManager it belongs to creates the batch and target by calling Initialize. Update and Draw
 * pass straight to the root node. When at least one PostEffect handler is attached, Draw first
 * renders the sprites into the off-screen target. It then restores the previous target and hands
 * the result texture to the handlers. With no handler, sprites go straight to the current target.
 * Dispose releases the batch and target and unlinks the manager, so Initialize must come before
 * Draw, and Draw cannot run after Dispose.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hound.Graphics.Sprite
{
    public class Layer : IDisposable
    {
        /// <summary>
        /// Sized to the viewport when Initialize runs and reused every frame; a later change to the
        /// viewport does not resize it.
        /// </summary>
        private RenderTarget2D rendertarget;
        /// <summary>
        /// Set once a post-effect pass has rendered into the target and cleared only by Dispose;
        /// ResultTexture returns null until then.
        /// </summary>
        private bool useRenderTarget;
        private SpriteBatch spritebatch;
        private SpriteManager manager;
        private int priority;
        private Vector2 offset;
        private Node sprite;

        /// <summary>このレイヤーが所属するレイヤー管理クラス</summary>
        internal SpriteManager SpriteManager
        {
            get { return manager; }
            set { manager = value; }
        }

        /// <summary>描画の優先度を取得、設定します</summary>
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        /// <summary>更新、描画を行うかを表す値を取得、設定します</summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; }
        }
        /// <summary>表示、描画を行うかを表す値を取得、設定します</summary>
        public bool IsVisible
        {
            get { return isvisible; }
            set { isvisible = value; }
        }
        /// <summary>このレイヤーのスプライトの位置オフセットを取得、設定します</summary>
        public Vector2 Offset
        {
            get { return offset; }
            set { offset = value; }
        }
        /// <summary>このレイヤーのスプライトを取得、設定します</summary>
        public Node Sprite
        {
            get { return sprite; }
            set { sprite = value; }
        }

        /// <summary>レンダリングしたレイヤー全体を取得します</summary>
        internal Texture2D ResultTexture
        {
            get
            {
                if (rendertarget != null && useRenderTarget)
                {
                    // The texture holds whatever the last post-effect pass rendered, which can be
                    // from an earlier frame if no handler has run since.
                    return rendertarget.GetTexture();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>ポストエフェクトのハンドラー</summary>
        public event PostEffectHandler PostEffect;

        private bool isEnable = true;
        private bool isvisible = true;


        /// <summary>Layer クラスのインスタンスを初期化します</summary>
        public Layer()
        {
        }

        /// <summary>必要なデータを作成、初期化します</summary>
        internal void Initialize(SpriteManager manager)
        {
            // Both the manager and its device are required, because the batch and the render
            // target are built from that device.
            if (manager == null) { throw new ArgumentNullException("manager"); }
            if (manager.GraphicsDevice == null) { throw new ArgumentException("manager.GraphicsDevice"); }
            this.manager = manager;

            GraphicsDevice gdevice = manager.GraphicsDevice;
            int w, h;
            w = gdevice.Viewport.Width;
            h = gdevice.Viewport.Height;

            spritebatch = new SpriteBatch(gdevice);
            // One mip level in Color format, with the same width and height as the viewport at
            // this moment.
            rendertarget = new RenderTarget2D(gdevice, w, h,1,SurfaceFormat.Color);
            useRenderTarget = false;
        }
        /// <summary>終了処理</summary>
        ~Layer()
        {
            // The finalizer passes false, which skips every release below; only an explicit
            // Dispose frees the batch and the target.
            Dispose(false);
        }
        /// <summary>リソースを解放します</summary>
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>リソースを解放します</summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the manager link means Draw, which reads manager.GraphicsDevice, cannot
                // be used after this.
                manager = null;
                if (spritebatch != null)
                {
                    spritebatch.Dispose();
                    spritebatch = null;
                }
                if (rendertarget != null)
                {
                    rendertarget.Dispose();
                    rendertarget = null;
                    useRenderTarget = false;
                }
            }
        }

        /// <summary>更新処理を行います</summary>
        internal void Update(GameTime gametime)
        {
            // The layer passes itself to the root node together with a null argument; if no sprite
            // is set, nothing is updated.
            if (sprite != null) { sprite.InternalUpdate(this, null, gametime); }
        }
        /// <summary>描画処理を行います</summary>
        internal void Draw(GameTime gametime)
        {
            GraphicsDevice gdevice = manager.GraphicsDevice;
            // The current target is saved so the post-effect pass can draw back onto whatever was
            // bound before this layer.
            RenderTarget2D oldtarget = (RenderTarget2D)gdevice.GetRenderTarget(0);


            // Sprites are drawn off-screen only when a handler exists. The target is cleared to
            // black so that earlier frames do not show through.
            if (PostEffect != null)
            {
                gdevice.SetRenderTarget(0, rendertarget);
                gdevice.Clear(Color.Black);
                useRenderTarget = true;
            }

            //スプライトの描画
            spritebatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
            if (sprite != null) { sprite.InternalDraw(spritebatch, gametime); }
            spritebatch.End();

            //ポストエフェクトを実行します
            if (PostEffect != null)
            {
                // The previous target is restored before the handlers run, so their drawing lands
                // on that target and not in the texture they are given.
                gdevice.SetRenderTarget(0, oldtarget);
                spritebatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Texture, SaveStateMode.None);
                // Every subscribed handler gets the same batch, already begun, and the rendered
                // layer texture; the batch is ended after all of them return.
                PostEffect(spritebatch, rendertarget.GetTexture(), gametime);
                spritebatch.End();
            }

        }

    }
}
