using System;
using Hound.Input;

namespace Hound.UI
{
    /// <summary>UI要素に送るイベントのデータです</summary>
    public struct UIEventArg
    {
        /// <summary>イベントの種類</summary>
        public UIEventType Type;
        /// <summary>パッドの状態</summary>
        public PadTrigger padstate;
        /// <summary>どれかのUI要素が処理したかどうか</summary>
        public bool IsProcessed;
    }
}
