/*
 * Keeps up to ten UI adapters in fixed slots, feeds them gamepad input from four players, and
 * updates and draws them. AddTask places an adapter in the first free slot and also queues it.
 * That queue lets Update give adapters that have not finished initializing an extra
 * input-and-update pass in the frame they were queued. Each Update refreshes all four pads once.
 * It then sends each enabled, active adapter the input of every pad it listens to whose state
 * changed, and updates the adapter. Update does nothing while the Guide is visible, but Draw still
 * draws every enabled adapter.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Hound.Input;

namespace Hound.UI
{
    /// <summary>
    /// UI要素の管理クラス
    /// UISceneAdapterクラスを管理,更新,描画を担当します。
    /// プレイヤーの管理もここで行います
    /// 
    /// AddTaskメソッドで描画リストに追加されます 
    /// UI要素は最大10個まで追加でき、空きが無い場合は追加されません。 
    /// </summary>
    public class UIManager : DrawableGameComponent
    {
        /// <summary>
        /// Capacity is fixed; AddTask drops an adapter without notice when all ten slots hold
        /// enabled adapters.
        /// </summary>
        private const int maxdraw = 10;
        private SpriteBatch Sprite;

        /// <summary>
        /// A slot counts as free when it is null or its adapter is disabled, so disabled adapters
        /// are overwritten rather than removed.
        /// </summary>
        private UISceneAdapter[] Drawlist = new UISceneAdapter[maxdraw];
        /// <summary>ゲームパッドの入力データ</summary>
        private UIEventArg[] inputargs = new UIEventArg[4];
        /// <summary>UI要素の追加に使う一時データ</summary>
        private Queue<UISceneAdapter> addUpdate = new Queue<UISceneAdapter>();


        public UIManager(Game game)
            : base(game) 
        {
            // Each player's input event is built once and reused every frame, indexed by
            // PlayerIndex, so One maps to slot 0 and Four to slot 3.
            inputargs[0] = new UIEventArg();
            inputargs[0].Type = UIEventType.OnInput;
            inputargs[0].padstate = new PadTrigger(game, PlayerIndex.One);
            inputargs[1] = new UIEventArg();
            inputargs[1].Type = UIEventType.OnInput;
            inputargs[1].padstate = new PadTrigger(game, PlayerIndex.Two);
            inputargs[2] = new UIEventArg();
            inputargs[2].Type = UIEventType.OnInput;
            inputargs[2].padstate = new PadTrigger(game, PlayerIndex.Three);
            inputargs[3] = new UIEventArg();
            inputargs[3].Type = UIEventType.OnInput;
            inputargs[3].padstate = new PadTrigger(game, PlayerIndex.Four);
        }

        /// <summary>
        /// This constructor builds the SpriteBatch at once from the given device, while the Game
        /// constructor leaves that to LoadContent.
        /// </summary>
        public UIManager(GraphicsDevice graphics)
            : base(null)
        {
            Sprite = new SpriteBatch(graphics);

            inputargs[0] = new UIEventArg();
            inputargs[0].Type = UIEventType.OnInput;
            inputargs[0].padstate = new PadTrigger(null,PlayerIndex.One);
            inputargs[1] = new UIEventArg();
            inputargs[1].Type = UIEventType.OnInput;
            inputargs[1].padstate = new PadTrigger(null,PlayerIndex.Two);
            inputargs[2] = new UIEventArg();
            inputargs[2].Type = UIEventType.OnInput;
            inputargs[2].padstate = new PadTrigger(null,PlayerIndex.Three);
            inputargs[3] = new UIEventArg();
            inputargs[3].Type = UIEventType.OnInput;
            inputargs[3].padstate = new PadTrigger(null, PlayerIndex.Four);
        }


        protected override void LoadContent()
        {
            Sprite = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        protected override void Dispose(bool disposing)
        {
            if (Sprite != null)
            {
                Sprite.Dispose();
                Sprite = null;
            }
            base.Dispose(disposing);
        }


        /// <summary>UI要素を追加します</summary>
        public void AddTask(UISceneAdapter adapter)
        {
            // An adapter that is already enabled is ignored, so the same live adapter is not
            // placed in a second slot.
            if (adapter.IsEnable) { return; }
            //空きを探す 
            for (int i = 0; i < Drawlist.Length; i++)
            {
                if (Drawlist[i] == null ||
                   !Drawlist[i].IsEnable)
                {
                    // The adapter is reset and linked back to this manager before Update and Draw
                    // can see it.
                    adapter.Reset();
                    adapter.IsEnable = true;
                    adapter.UIManager = this;
                    Drawlist[i] = adapter;
                    // Queued so the next Update can give the adapter a pass in the same frame if
                    // it is not yet initialized.
                    addUpdate.Enqueue(adapter);
                    return;
                }
            }
        }


        /// <summary>UI要素をクリアします</summary>
        public void Clear()
        {
            for (int i = 0; i < Drawlist.Length; i++)
            {
                // Only enabled adapters are disabled and removed; slots holding disabled adapters
                // are left for AddTask to overwrite.
                if (Drawlist[i] != null &&
                    Drawlist[i].IsEnable)
                {
                    Drawlist[i].IsEnable = false;
                    Drawlist[i] = null;
                }
            }
        }

        /// <summary>更新処理を行います</summary>
        public override void Update(GameTime gametime)
        {
            // While the Guide overlay is shown nothing here runs: pads are not refreshed, no input
            // is sent and no adapter updates, though Draw continues.
            if (!Guide.IsVisible)
            {
                //パッドの状態更新
                for(int i = 0; i < inputargs.Length;i++)
                {
                    // Pads are refreshed once per frame before any adapter reads them, and
                    // IsProcessed is reset so each frame's input starts unhandled.
                    inputargs[i].padstate.Update(gametime);
                    inputargs[i].IsProcessed = false;
                }


                foreach (UISceneAdapter adapter in Drawlist)
                {
                    if (adapter != null &&
                        adapter.IsEnable &&
                        adapter.IsActive)
                    {
                        // Each adapter hears only its own pads: an adapter with PlayerCount 2 and
                        // PadIndexs of One and Three is offered inputargs[0] and inputargs[2],
                        // each only if that pad changed this frame.
                        for (int q = 0; q < adapter.PlayerCount; q++)
                        {
                            PlayerIndex padIndex = adapter.PadIndexs[q];
                            if (inputargs[(int)padIndex].padstate.IsChange)
                            {
                                // Passed by ref, so any change an adapter makes to the event stays
                                // in the array and is seen by adapters later in slot order this
                                // frame.
                                adapter.SendMessage(this, null, ref inputargs[(int)padIndex]);
                            }
                        }

                        // Adapters that are enabled but not active get no input and no update
                        // here, though Draw still draws them.
                        adapter.Update(gametime);
                    }
                }

                if (addUpdate.Count > 0)
                {
                    // Adapters queued this frame that have not finished initializing get an
                    // immediate input pass and update, so they respond on the frame they were
                    // added. The pass runs over a copy, as an adapter may add another here.
                    foreach (UISceneAdapter adapter in addUpdate.ToArray())
                    {
                        if (!adapter.IsInit)
                        {
                            for (int q = 0; q < adapter.PlayerCount; q++)
                            {
                                PlayerIndex padIndex = adapter.PadIndexs[q];
                                if (inputargs[(int)padIndex].padstate.IsChange)
                                {
                                    adapter.SendMessage(this, null, ref inputargs[(int)padIndex]);
                                }
                            }
                            adapter.Update(gametime);
                        }
                    }
                }
                // Clearing after the copied pass also drops adapters queued during that pass; they
                // stay in their slots, and the main loop handles them from the next frame.
                addUpdate.Clear();

                base.Update(gametime);
            }
        }

        /// <summary>描画処理を行います</summary>
        public override void Draw(GameTime gametime)
        {
            // SaveState restores the device state after End, so components that draw later see the
            // state they set. BackToFront orders draws by layer depth across all adapters in this
            // one batch.
            Sprite.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.SaveState);
            foreach(UISceneAdapter adapter in Drawlist)
            {
                // Drawing checks only IsEnable, not IsActive.
                if (adapter != null &&
                    adapter.IsEnable)
                {
                    adapter.Draw(gametime, Sprite);
                }
            }
            Sprite.End();
            base.Draw(gametime);
        }

    }
}
