/*
 * Checks HeightMapInfo on one small grid: which points count as on the map, how height and normal
 * are blended, and null arguments. A hand-written XNB file is also loaded through
 * HeightMapInfoReader and must answer as the built object does. The class is in the "Game"
 * collection only to borrow the running game's services for the ContentManager.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace LOTR_The_battles.Tests
{
    /// <summary>
    /// A 2 x 2 grid 10 apart spans -5 to 5 on X and Z. Its heights differ along X and Z, so reading
    /// them in the wrong order gives other heights.
    /// </summary>
    [Collection("Game")]
    public class HeightMapTests
    {
        readonly GameFixture game;
        /// <summary>
        /// The first index is X and the second Z. So heights[1, 0] = 10 is the X neighbour of 0,
        /// and heights[0, 1] = 20 is the Z neighbour, as the blend in the height test uses them.
        /// </summary>
        readonly float[,] heights = { { 0, 20 }, { 10, 30 } };
        /// <summary>
        /// Right and Backward are (1, 0, 0) and (0, 0, 1). Blending them with two Ups gives a
        /// normal with every part positive.
        /// </summary>
        readonly Vector3[,] normals = { { Vector3.Up, Vector3.Up }, { Vector3.Right, Vector3.Backward } };

        public HeightMapTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void IsOnHeightmapInsideTheBorderOnly()
        {
            HeightMapInfo info = new HeightMapInfo(heights, normals, 10);
            Assert.True(info.IsOnHeightmap(new Vector3(4.9f, 0, -4.9f)));
            Assert.False(info.IsOnHeightmap(new Vector3(5, 0, 0)));
            // Both edges are left out: X = 5 and Z = -5 both fail, while 4.9 and -4.9 pass.
            Assert.False(info.IsOnHeightmap(new Vector3(0, 0, -5)));
            Assert.False(info.IsOnHeightmap(new Vector3(-5.1f, 0, 0)));
        }

        [Fact]
        public void GetHeightAndNormalBlendsTheFourCornersBilinearly()
        {
            float height;
            Vector3 normal;
            // X -2.5 lies (−2.5 + 5) / 10 = 0.25 of the way across, and Z 2.5 lies 0.75 of the
            // way.
            new HeightMapInfo(heights, normals, 10).GetHeightAndNormal(new Vector3(-2.5f, 0, 2.5f), out height, out normal);

            // A quarter along X and three quarters along Z: lerp(lerp(0, 10, .25), lerp(20, 30, .25), .75).
            Assert.Equal(17.5f, height, 3);
            // The blended normal is unit length, so it is normalized after the blend.
            Assert.Equal(1, normal.Length(), 3);
            Assert.True(normal.X > 0 && normal.Y > 0 && normal.Z > 0);
        }

        [Fact]
        public void TheConstructorThrowsOnNullArrays()
        {
            Assert.Throws<ArgumentNullException>(() => new HeightMapInfo(null, normals, 10));
            Assert.Throws<ArgumentNullException>(() => new HeightMapInfo(heights, null, 10));
        }

        [Fact]
        public void HeightMapInfoReaderReadsCompiledContentInItsOrder()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            using (BinaryWriter xnb = new BinaryWriter(File.Create(Path.Combine(folder, "map.xnb"))))
            {
                // XNB header for DesktopGL, version 5, uncompressed; the size is filled in last.
                xnb.Write("XNBd"u8.ToArray());
                xnb.Write((byte)5);
                xnb.Write((byte)0);
                xnb.Write(0);
                // The count of type readers: one, written as a single byte of a 7-bit encoded
                // number.
                xnb.Write((byte)1);
                // BinaryWriter prefixes the string with its 7-bit encoded length, which is the
                // form XNB expects for reader names.
                xnb.Write(typeof(HeightMapInfoReader).AssemblyQualifiedName);
                xnb.Write(0);
                // No shared resources.
                xnb.Write((byte)0);
                // The main object's reader index, counted from 1, so 1 picks HeightMapInfoReader.
                xnb.Write((byte)1);

                xnb.Write(10f);
                // Two grid sizes follow the spacing. Both are 2, so their order is not tested.
                xnb.Write(2);
                xnb.Write(2);
                // foreach walks a 2-D array with the last index fastest: [0,0], [0,1], [1,0],
                // [1,1].
                foreach (float height in heights) xnb.Write(height);
                foreach (Vector3 normal in normals)
                {
                    xnb.Write(normal.X);
                    xnb.Write(normal.Y);
                    xnb.Write(normal.Z);
                }
                // The size field sits at offset 6, after the four magic bytes, the version and the
                // flags.
                xnb.Seek(6, SeekOrigin.Begin);
                xnb.Write((int)xnb.BaseStream.Length);
            }

            // The ContentManager looks in the temporary folder and adds .xnb to "map".
            HeightMapInfo read = new ContentManager(game.Game.Services, folder).Load<HeightMapInfo>("map");
            HeightMapInfo made = new HeightMapInfo(heights, normals, 10);
            Vector3 position = new Vector3(-2.5f, 0, 2.5f);
            float readHeight, madeHeight;
            Vector3 readNormal, madeNormal;
            read.GetHeightAndNormal(position, out readHeight, out readNormal);
            made.GetHeightAndNormal(position, out madeHeight, out madeNormal);
            Assert.Equal(madeHeight, readHeight);
            Assert.Equal(madeNormal, readNormal);
            // The corner (4.9, 4.9) being on the map shows that the read spacing and sizes span -5
            // to 5.
            Assert.True(read.IsOnHeightmap(new Vector3(4.9f, 0, 4.9f)));
            Directory.Delete(folder, true);
        }
    }
}
