using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LOTR_The_battles
{
    /// <summary>
    /// Value type: Game1 sets these fields directly on its own field.
    /// </summary>
    struct Ground
    {
        public Vector3 Position;
        public Matrix[] Transforms;
        public Model Model;
    }
}
