using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LOTR_The_battles.Tests
{
    /// <summary>
    /// Starts the one Game1 that MonoGame allows, as Program does, and steps it a frame at a time.
    /// Units are structs in Game1's private fields, so they are read and written back by reflection.
    /// </summary>
    public class GameFixture : IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        public readonly Game1 Game = new Game1();

        public GameFixture()
        {
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        /// <summary>Resets the units with Game1's own Level() and lets go of every key.</summary>
        public void Reset()
        {
            typeof(Game1).GetMethod("Level", Private).Invoke(Game, null);
            // Level() leaves Kriechen set, and a troll killed by E in one test would die again in the next.
            Array trolls;
            Unit("trol", 0, out trolls);
            for (int i = 0; i < trolls.Length; i++) Set("trol", i, "Kriechen", false);
            Hold();
        }

        public void Hold(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) Game.RunOneFrame();
        }

        object Unit(string field, int index, out Array array)
        {
            object value = typeof(Game1).GetField(field, Private).GetValue(Game);
            array = value as Array;
            return array == null ? value : array.GetValue(index);
        }

        /// <summary>A field of a unit: Get("player", 0, "Health") or Get("urukhai", 2, "Position").</summary>
        public T Get<T>(string field, int index, string member)
        {
            Array array;
            object unit = Unit(field, index, out array);
            return (T)unit.GetType().GetField(member).GetValue(unit);
        }

        public void Set(string field, int index, string member, object value)
        {
            Array array;
            object unit = Unit(field, index, out array);
            unit.GetType().GetField(member).SetValue(unit, value);
            if (array != null) array.SetValue(unit, index);
            else typeof(Game1).GetField(field, Private).SetValue(Game, unit);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
