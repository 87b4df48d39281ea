using System;

namespace Hound.UI
{
    /// <summary>UI要素に送るイベントの種類です</summary>
    public enum UIEventType
    {
        /// <summary>パッドの入力</summary>
        OnInput,
    }
}
