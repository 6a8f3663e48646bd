/*
 * Stores the per-monster state as a value type: model, bone transforms, position, health and
 * independent bool flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LOTR_The_battles
{
    /// <summary>
    /// Copying a Monster copies its fields, but Model and Transforms stay references shared by both
    /// copies.
    /// </summary>
    struct Monster
    {
        public Model Model;
        public Matrix[] Transforms;
        public Vector3 Position;
        public int Health;
        public bool Dead;
        public bool Attack;
        public bool View;
        public bool Move;
        public bool Kriechen;
    }
}
