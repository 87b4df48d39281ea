/*
 * Keeps one active scene, an optional loading screen, and a pending scene that replaces the active
 * one after a load on a worker thread. ChangeScene calls the new scene's StartScene and stores it
 * as pending. The next Update asks the current scene to exit. If any work is queued through
 * AddSceneInitializeQueue or AddSceneExitQueue, Update then starts LoadProcess on a new thread.
 * That thread runs all exit work, then all init work, and then, under a lock, swaps the pending
 * scene in and clears the loading flag. Until then, Update and Draw go to the loading screen,
 * unless background loading was asked for; in that case the outgoing scene keeps running.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;
using Hound.Scene;

namespace Hound.Scene
{
    /// <summary>
    /// シーンの作成から更新、描画を担当します。
    /// シーンを切り替える際はChangeSceneを呼ぶだけで
    /// 遷移終了まで待ってくれます。
    /// 
    /// シーンの遷移中に別のシーンへの切り替えを行うことはできません。
    /// </summary>
    public sealed class SceneManager : DrawableGameComponent
    {
        /// <summary>シーンメソッドのデリゲート宣言</summary>
        internal delegate void SceneFunc();


        /// <summary>シーン初期化処理待ちに持たれるシーン</summary>
        private Scene NextScene;
        /// <summary>ローディング中かどうかを表します</summary>
        private bool isLoading;
        /// <summary>ローディング用スレッド</summary>
        private Thread LoadThread;
        /// <summary>ローディング画面用シーン</summary>
        private Scene loadscene;
        /// <summary>ローディング用スレッドがどのスレッド番号を使用するか</summary>
        private int loadingthreadno;
        /// <summary>バックグランドロードかどうかを表します。(もし true なら、ロードシーンはレンダリングされません)</summary>
        private bool isbackgroundload;

        /// <summary>現在稼働中のシーン</summary>
        public Scene ActiveScene { get; private set; }

        /// <summary>ローディング画面用シーンを取得,指定します</summary>
        public Scene LoadingScreen
        {
            get { return loadscene; }
            set
            {
                // The setter handles both lifecycles: the old screen is disposed and the new one
                // initialized, and assigning null only disposes the current one.
                if (loadscene != null) { loadscene.InternalDispose(); }
                loadscene = value;
                if (loadscene != null) { loadscene.InternalInitialize(); }
            }
        }
        /// <summary>ローディング用スレッドが使用するスレッド番号を取得,設定します</summary>
        public int LoadingThreadNo
        {
            get { return loadingthreadno; }
            set
            {
                // Only 1, 3, 4 and 5 pass; any other value, such as 2, throws and leaves the
                // previous number in place.
                switch (value)
                {
                    case 1: case 3:
                    case 4: case 5: break;
                    default: throw new Exception("ThreadNoは1,3,4,5のみ指定できます");
                }
                loadingthreadno = value;
            }
        }

        /// <summary>ローーディング中かどうかを表す値を取得します</summary>
        public bool IsLoadingScene { get { return isLoading; } }
        /// <summary>バックグランドロードかどうかを表す値を取得,設定します</summary>
        internal bool IsBackgroundLoad {
            get { return isbackgroundload; }
            set { isbackgroundload = value; }
        }

        /// <summary>シーンの初期化フューのキュー</summary>
        private Queue<SceneManager.SceneFunc> InitFuncQueue
            = new Queue<SceneManager.SceneFunc>();
        /// <summary>シーンの終了処理のキュー</summary>
        private Queue<SceneManager.SceneFunc> ExitFuncQueue
            = new Queue<SceneManager.SceneFunc>();

        /// <summary>ロード中にロードシーンを表示するかを表す値を取得,設定します</summary>
        private bool isshowloadscene = true;



        /// <summary>SceneManager クラスのインスタンスを初期化します</summary>
        public SceneManager(Game game)
            : base(game)
        {
            ActiveScene = null;
            // Set through the property, so the default is checked like any other value.
            LoadingThreadNo = 1;
        }


        /// <summary>リソースを解放します</summary>
        protected override void Dispose(bool disposing)
        {
            // The loading screen and the active scene are disposed here, since the manager holds
            // both.
            if (loadscene != null)
            {
                loadscene.InternalDispose();
                loadscene = null;
            }
            if (ActiveScene != null)
            {
                ActiveScene.InternalDispose();
                ActiveScene = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>シーン切り替え時の実処理を行います</summary>
        private void LoadProcess()
        {
            // Runs on the worker thread started in Update and pins that thread to the processor
            // number held in LoadingThreadNo.
            if (LoadThread != null)
            {
                LoadThread.SetProcessorAffinity(new int[] { LoadingThreadNo });
            }

            // All queued exit work runs before any init work, so the outgoing scene is torn down
            // before the incoming one is built.
            foreach (SceneManager.SceneFunc func in ExitFuncQueue)
            {
                func.Invoke();
            }
            ExitFuncQueue.Clear();
            // Collecting after the exit work reclaims memory the old scene released before the
            // init work allocates; a 100 ms pause follows.
            GC.Collect();
            Thread.Sleep(100);

            foreach (SceneManager.SceneFunc func in InitFuncQueue)
            {
                func.Invoke();
            }
            InitFuncQueue.Clear();



            // The swap and the cleared loading flag happen together under the lock; until
            // isLoading turns false, Update and Draw treat the load as still running.
            lock (LoadThread)
            {
                // If no scene was pending, for example when only exit work was queued, the active
                // scene stays as it was.
                if (NextScene != null)
                {
                    ActiveScene = NextScene;
                    NextScene = null;
                }

                GC.Collect();
                isLoading = false;
            }
        }

        /// <summary>更新処理を行います</summary>
        public override void Update(GameTime gametime)
        {
            // New work is picked up only when no load is running; during a load the pending scene
            // is still set, so ChangeScene throws until the swap completes.
            if (!isLoading)
            {
                // With a scene pending, the current scene is asked to exit first; for the first
                // scene, when there is no active one, only the new scene's queued work runs.
                if (NextScene != null && ActiveScene != null)
                {
                    ActiveScene.ExitScene();
                }

                // A load starts only when work is queued, by StartScene (which ChangeScene calls)
                // or by ExitScene.
                if (InitFuncQueue.Count > 0 || ExitFuncQueue.Count > 0)
                {
                    // A new thread is created for each load; LoadProcess uses LoadThread both to
                    // set affinity and as its lock object.
                    LoadThread = new Thread(LoadProcess);
                    LoadThread.Start();
                    isLoading = true;
                }
            }

            // During a foreground load only the loading screen updates. During a background load,
            // or when idle, the active scene updates, and while loading that is still the outgoing
            // scene.
            if (isLoading && !isbackgroundload)
            {
                if (loadscene != null) { loadscene.InternalUpdate(gametime); }
            }
            else
            {
                if (ActiveScene != null) { ActiveScene.InternalUpdate(gametime); }
            }

            base.Update(gametime);
        }

        /// <summary>描画処理を行います</summary>
        public override void Draw(GameTime gametime)
        {
            // Draw follows the same split as Update; in a foreground load with no loading screen,
            // or with showloadscene false, the screen is just cleared to black.
            if (isLoading && !isbackgroundload)
            {
                if (loadscene != null && isshowloadscene)
                {
                    loadscene.InternalDraw(gametime);
                }
                else
                {
                    Game.GraphicsDevice.Clear(Color.Black);
                }
            }
            else
            {
                if (ActiveScene != null) { ActiveScene.InternalDraw(gametime); }
            }
            base.Draw(gametime);
        }



        /// <summary>シーンの初期化予定をキューに登録します</summary>
        internal void AddSceneInitializeQueue(SceneManager.SceneFunc func)
        {
            InitFuncQueue.Enqueue(func);
        }
        /// <summary>シーンの終了処理予定をキューに登録します</summary>
        internal void AddSceneExitQueue(SceneManager.SceneFunc func)
        {
            ExitFuncQueue.Enqueue(func);
        }

        /// <summary>指定したシーンに切り替えます</summary>
        public void ChangeScene(Scene newscene, bool backgroundload, bool showloadscene)
        {
            // Only one transition can be pending: a second call made before LoadProcess finishes
            // the swap throws.
            if (newscene == null) { throw new ArgumentNullException("newscene"); }
            if (NextScene != null) { throw new InvalidOperationException("シーンの遷移が実行中の為このメソッドは実行できません。"); }
            // StartScene runs on the calling thread before the scene is stored, so if it throws,
            // no transition is left pending.
            newscene.StartScene();
            NextScene = newscene;
            // Both flags apply to this transition and stay set until the next ChangeScene.
            IsBackgroundLoad = backgroundload;
            isshowloadscene = showloadscene;
        }
        public void ChangeScene(Scene newscene)
        {
            // The default transition is a foreground load with the loading screen shown.
            ChangeScene(newscene, false, true);
        }

    }
}
