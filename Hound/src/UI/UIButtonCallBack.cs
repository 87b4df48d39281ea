using System;

namespace Hound.UI
{
    /// <summary>ボタンが押されたときに呼ばれるメソッドを表します</summary>
    public delegate void UIButtonCallBack(object sender, ref UIPushEventArg arg);
}
