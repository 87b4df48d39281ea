/*
 * Abstract base for UI elements that stores flags for registration, activity and finished
 * initialization, the pads whose input it takes, and its UIManager, and leaves Reset, SendMessage,
 * Update and Draw to subclasses. The flags are plain stored values that nothing here reads, so
 * their effect depends entirely on the code that checks them. Outside code can assign the
 * UIManager reference only from within this assembly, and only subclasses can set IsInit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hound.UI
{
    /// <summary>
    /// UIManager が管理するUI要素の基本クラスです。
    /// PadIndexs のパッドに変化があると SendMessage で入力が届きます。
    /// </summary>
    public abstract class UISceneAdapter
    {
        /// <summary>UIManager に登録されているかどうか</summary>
        private bool isenable;
        /// <summary>入力と更新を受け付けるかどうか</summary>
        private bool isactive = true;
        /// <summary>初期化が終わったかどうか</summary>
        private bool isinit;
        /// <summary>入力を受け付けるパッド</summary>
        private PlayerIndex[] padindexs = new PlayerIndex[] { PlayerIndex.One };
        /// <summary>登録先の UIManager</summary>
        private UIManager manager;

        /// <summary>UIManager に登録されているかどうかを取得、設定します</summary>
        public bool IsEnable
        {
            get { return isenable; }
            set { isenable = value; }
        }
        /// <summary>入力と更新を受け付けるかどうかを取得、設定します</summary>
        public bool IsActive
        {
            get { return isactive; }
            set { isactive = value; }
        }
        /// <summary>初期化が終わったかどうかを取得、設定します</summary>
        public bool IsInit
        {
            get { return isinit; }
            protected set { isinit = value; }
        }
        /// <summary>入力を受け付けるパッドの数を取得します</summary>
        public int PlayerCount
        {
            // This counts the entries of PadIndexs, so it follows whatever array is assigned
            // there; with the default single entry, PlayerIndex.One, it gives 1.
            get { return padindexs.Length; }
        }
        /// <summary>入力を受け付けるパッドを取得、設定します</summary>
        public PlayerIndex[] PadIndexs
        {
            get { return padindexs; }
            // The array is stored as given rather than copied, so later changes to the caller's
            // array also change which pads this element listens to.
            set { padindexs = value; }
        }
        /// <summary>登録先の UIManager を取得します</summary>
        public UIManager UIManager
        {
            get { return manager; }
            // Only code in this assembly can assign this, so it stays null until that code sets
            // it.
            internal set { manager = value; }
        }


        /// <summary>UIManager に追加されたときに状態を初めに戻します</summary>
        public abstract void Reset();
        /// <summary>入力などのメッセージを受け取ります</summary>
        public abstract void SendMessage(object sender, object param, ref UIEventArg arg);
        /// <summary>更新処理を行います</summary>
        public abstract void Update(GameTime gametime);
        /// <summary>描画処理を行います</summary>
        public abstract void Draw(GameTime gametime, SpriteBatch sprite);
    }
}
