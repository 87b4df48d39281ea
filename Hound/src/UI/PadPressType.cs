using System;

namespace Hound.UI
{
    /// <summary>押されたボタンの種類です</summary>
    public enum PadPressType
    {
        /// <summary>決定 (START)</summary>
        START,
        /// <summary>戻る (B)</summary>
        B,
    }
}
