/*
 * Stores the per-soldier state as a value type: model, bone transforms, position, health, the
 * float values WT and Speed, and independent bool flags for its actions.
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
    struct Soldier
    {
        public Model Model;
        /// <summary>
        /// Because Soldier is a struct, every copy still refers to the same Transforms array and
        /// Model.
        /// </summary>
        public Matrix[] Transforms;
        public Vector3 Position;
        public int Health;
        public float WT;
        public bool Attack;
        public bool Defense;
        public bool Sturm;
        public bool Schubst;
        public bool Dead;
        public bool Move;
        public float Speed;
    }
}
