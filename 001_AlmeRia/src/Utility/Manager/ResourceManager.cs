using Microsoft.Xna.Framework;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Utility.Manager
{
}
