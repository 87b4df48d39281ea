/*
 * A drawable game component that keeps its own collection of child components and passes each
 * game-loop call on to them. Children are initialized, updated and drawn before this component's
 * own base logic runs, and they are disposed before it disposes itself. The children are not added
 * to the game's component collection here, so they receive calls only through this parent. Each
 * pass loops over a copy of the collection, so a child can add or remove components during the
 * pass without breaking the loop, and those changes take effect on the next pass.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Hound.Utility
{
    /// <summary>
    /// 子コンポーネントを持つ描画可能なコンポーネントです。
    /// 初期化、更新、描画、解放を子コンポーネントにも行います。
    /// </summary>
    public class HierarchicalDrawableComponent : DrawableGameComponent
    {
        /// <summary>子コンポーネント</summary>
        private GameComponentCollection components;

        /// <summary>子コンポーネントを取得します</summary>
        public GameComponentCollection Components
        {
            get { return components; }
        }


        /// <summary>HierarchicalDrawableComponent クラスのインスタンスを初期化します</summary>
        public HierarchicalDrawableComponent(Game game)
            : base(game)
        {
            components = new GameComponentCollection();
        }


        /// <summary>子コンポーネントを初期化してから、自身を初期化します</summary>
        public override void Initialize()
        {
            // Only children present at this point are initialized; this class initializes no child
            // that is added later.
            foreach (IGameComponent component in new List<IGameComponent>(components))
            {
                component.Initialize();
            }
            base.Initialize();
        }

        /// <summary>有効な子コンポーネントを更新します</summary>
        public override void Update(GameTime gameTime)
        {
            foreach (IGameComponent component in new List<IGameComponent>(components))
            {
                // Only GameComponent children update, and other IGameComponent items are skipped;
                // Enabled is checked but UpdateOrder is not, so children update in collection
                // order.
                GameComponent updateable = component as GameComponent;
                if (updateable != null && updateable.Enabled) { updateable.Update(gameTime); }
            }
            base.Update(gameTime);
        }

        /// <summary>表示する子コンポーネントを描画します</summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (IGameComponent component in new List<IGameComponent>(components))
            {
                DrawableGameComponent drawable = component as DrawableGameComponent;
                // In the same way, only DrawableGameComponent children draw, and only while
                // Visible; they draw in collection order with DrawOrder ignored.
                if (drawable != null && drawable.Visible) { drawable.Draw(gameTime); }
            }
            base.Draw(gameTime);
        }

        /// <summary>子コンポーネントを解放してから、自身を解放します</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (IGameComponent component in new List<IGameComponent>(components))
                {
                    IDisposable disposable = component as IDisposable;
                    if (disposable != null) { disposable.Dispose(); }
                }
                // Clearing the collection after disposal drops the references, so a later Update
                // or Draw finds no disposed children to call.
                components.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
