using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hound.Graphics.Sprite
{
    /// <summary>
    /// レイヤーのポストエフェクトを表します。
    /// texture はレイヤー全体をレンダリングしたテクスチャで、spritebatch は Begin 済みです。
    /// </summary>
    public delegate void PostEffectHandler(SpriteBatch spritebatch, Texture2D texture, GameTime gametime);
}
