using Microsoft.Xna.Framework;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;
using AlmeRia.Scene;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Component;

namespace AlmeRia.Scene.PlayGame
{
}
