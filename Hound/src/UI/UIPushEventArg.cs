using System;

namespace Hound.UI
{
    /// <summary>ボタンが押されたときのイベントのデータです</summary>
    public struct UIPushEventArg
    {
        /// <summary>押されたボタンの種類</summary>
        public PadPressType Type;
    }
}
