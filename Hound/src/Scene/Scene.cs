/*
 * Base for a scene that SceneManager drives: StartScene and ExitScene only queue
 * InternalInitialize and InternalDispose with the manager, which runs them later. Each internal
 * step runs the scene's own override first, then the same step on the scene's components.
 * Components added before initialization are initialized together in InternalInitialize. Those
 * added afterwards are initialized as soon as they are added, through the ComponentAdded handler
 * and the isinitialized flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hound.Scene
{
    /// <summary>
    /// シーンの基本クラスです。
    /// SceneManager から初期化、更新、描画、終了処理を呼ばれます。
    /// 
    /// Components に追加したコンポーネントはシーンが初期化、更新、描画、解放します。
    /// </summary>
    public abstract class Scene
    {
        /// <summary>このシーンを管理するシーンマネージャ</summary>
        private SceneManager manager;
        /// <summary>このシーンが持つコンポーネント</summary>
        private GameComponentCollection components;
        /// <summary>InternalInitialize が終わったかどうかを表します</summary>
        private bool isinitialized;

        /// <summary>ゲームを取得します</summary>
        public Game Game
        {
            get { return manager.Game; }
        }
        /// <summary>グラフィックデバイスを取得します</summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return manager.Game.GraphicsDevice; }
        }
        /// <summary>このシーンを管理するシーンマネージャを取得します</summary>
        public SceneManager SceneManager
        {
            get { return manager; }
        }
        /// <summary>このシーンが持つコンポーネントを取得します</summary>
        public GameComponentCollection Components
        {
            get { return components; }
        }


        /// <summary>Scene クラスのインスタンスを初期化します</summary>
        public Scene(SceneManager manager)
        {
            if (manager == null) { throw new ArgumentNullException("manager"); }
            this.manager = manager;
            components = new GameComponentCollection();
            // The handler is subscribed once here, so every later Add goes through ComponentAdded.
            components.ComponentAdded += new EventHandler<GameComponentCollectionEventArgs>(ComponentAdded);
        }


        /// <summary>シーンの初期化処理を行います</summary>
        protected abstract void Initialize();
        /// <summary>シーンの終了処理を行います</summary>
        protected abstract void Dispose();
        /// <summary>シーンの更新処理を行います</summary>
        protected abstract void Update(GameTime gametime);
        /// <summary>シーンの描画処理を行います</summary>
        protected abstract void Draw(GameTime gametime);


        /// <summary>シーンの初期化処理をシーンマネージャのキューに登録します</summary>
        internal void StartScene()
        {
            manager.AddSceneInitializeQueue(InternalInitialize);
        }
        /// <summary>シーンの終了処理をシーンマネージャのキューに登録します</summary>
        internal void ExitScene()
        {
            manager.AddSceneExitQueue(InternalDispose);
        }

        /// <summary>シーンと、その時点で追加されているコンポーネントを初期化します</summary>
        internal void InternalInitialize()
        {
            Initialize();
            // 初期化中に追加されたコンポーネントはここでまとめて初期化します
            foreach (IGameComponent component in new List<IGameComponent>(components))
            {
                // The loop iterates a copy, so the collection may change while components
                // initialize.
                component.Initialize();
            }
            // The flag is set only after the loop, so components added during Initialize are
            // initialized here once, not also by ComponentAdded.
            isinitialized = true;
        }
        /// <summary>シーンの終了処理を行い、残っているコンポーネントを解放します</summary>
        internal void InternalDispose()
        {
            // The scene's own Dispose runs first, while its components are still present. Then
            // every component that is IDisposable is disposed, and the collection is emptied.
            Dispose();
            foreach (IGameComponent component in new List<IGameComponent>(components))
            {
                IDisposable disposable = component as IDisposable;
                if (disposable != null) { disposable.Dispose(); }
            }
            components.Clear();
            // The flag is cleared so the scene can be started again and components added in the
            // meantime wait for InternalInitialize.
            isinitialized = false;
        }
        /// <summary>シーンを更新し、続けて有効なコンポーネントを UpdateOrder 順に更新します</summary>
        internal void InternalUpdate(GameTime gametime)
        {
            Update(gametime);

            // 同じ順番のものは追加した順に更新します
            foreach (GameComponent component in components.OfType<GameComponent>().OrderBy(c => c.UpdateOrder).ToList())
            {
                // Only GameComponent instances are updated, sorted by UpdateOrder each frame; the
                // ToList snapshot lets handlers change the collection during the loop.
                if (component.Enabled) { component.Update(gametime); }
            }
        }
        /// <summary>シーンを描画し、続けて表示するコンポーネントを DrawOrder 順に描画します</summary>
        internal void InternalDraw(GameTime gametime)
        {
            Draw(gametime);

            // 同じ順番のものは追加した順に描画します
            foreach (DrawableGameComponent component in components.OfType<DrawableGameComponent>().OrderBy(c => c.DrawOrder).ToList())
            {
                // Only DrawableGameComponent instances are drawn, sorted by DrawOrder and after
                // the scene's own Draw.
                if (component.Visible) { component.Draw(gametime); }
            }
        }

        /// <summary>初期化後に追加されたコンポーネントを、追加されたときに初期化します</summary>
        private void ComponentAdded(object sender, GameComponentCollectionEventArgs e)
        {
            // Before initialization nothing happens here; InternalInitialize picks the component
            // up instead.
            if (isinitialized) { e.GameComponent.Initialize(); }
        }
    }
}
