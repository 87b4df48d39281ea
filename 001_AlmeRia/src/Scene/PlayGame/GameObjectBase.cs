using Microsoft.Xna.Framework;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
}
