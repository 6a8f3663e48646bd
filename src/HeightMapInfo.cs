using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace LOTR_The_battles
{
    /// <summary>
    /// Heights and normals are indexed [x, z], one entry per grid sample. Adjacent samples are
    /// terrainScale apart in world space.
    /// </summary>
    public class HeightMapInfo
    {
        // Class required to encapsulate the information required to implement height map collision in a model.
        float terrainScale; // scale factor applied to vertex locations
        float[,] heights; // contains the adjusted height of the terrain at a vertex location
        Vector3[,] normals; // normal of the terrain at a vertex location
        Vector3 heightmapPosition; // offset applied to the world transform of the terrain, so the island it centered on the world origin
        float heightmapWidth; // adjusted width of the height map
        float heightmapHeight; // adjusted height of the height map

        /// <summary>
        /// Constructor method for a HeightMapInfo instance populates the various properties of this class and provides a reference to the height data.
        /// </summary>
        /// <param name="heights">A two dimensional array of the adjusted height values.</param>
        /// <param name="normals">A two dimensional array of normal vectors.</param>
        /// <param name="terrainScale">The scale applied to the coordinates of the heightmap.</param>
        public HeightMapInfo(float[,] heights, Vector3[,] normals, float terrainScale)
        {
            // if any arrays requireds have not been provided then throw an exception to highlight the problem
            if (heights == null)
                throw new ArgumentNullException("heights");
            if (normals == null)
                throw new ArgumentNullException("normals");
            
            // initialise the terrainScale, heights and normals fields for this instance
            this.terrainScale = terrainScale;
            // The arrays are kept by reference, so later changes the caller makes to them show up
            // here.
            this.heights = heights;
            this.normals = normals;
            
            // calculate the width of the adjusted heightmap
            heightmapWidth = (heights.GetLength(0) - 1) * terrainScale;
            
            // calculate the height of the adjusted heightmap
            heightmapHeight = (heights.GetLength(1) - 1) * terrainScale;
           
            // calculate an offset correction so the heightmap is placed appropriately in the world
            heightmapPosition.X = -(heights.GetLength(0) - 1) / 2.0f * terrainScale;
            // Both offsets are half the adjusted size, which centres the grid on the origin. For
            // example, 257 samples at scale 10 give a width of 2560 and an offset of -1280, so the
            // terrain spans -1280 to 1280. Y stays 0, so heights are not shifted.
            heightmapPosition.Z = -(heights.GetLength(1) - 1) / 2.0f * terrainScale;
        }

        /// <summary>
        /// Determines whether a given position is on or in the heightmap.
        /// </summary>
        /// <param name="position">The position to check.</param>
        /// <returns>Boolean true if the position is on or in the heightmap, otherwise false.</returns>
        public bool IsOnHeightmap(Vector3 position)
        {
            // store terrain space location of query point in local variable, positionOnTerrainSpace
            Vector3 positionOnTerrainSpace = position - heightmapPosition;
            
            // now query the heightmap boundary
            if ((positionOnTerrainSpace.X <= 0) || (positionOnTerrainSpace.X >= heightmapWidth) || (positionOnTerrainSpace.Z <= 0) || (positionOnTerrainSpace.Z >= heightmapHeight))
                return false;
            
            // point is within heightmap bounds
            return true;
        }

        /// <summary>
        /// Given a position, returns the adjusted height and terrian normal values.
        /// </summary>
        /// <param name="position">The position to query the heightmap for.</param>
        /// <param name="height">An output param that contains the height recorded at the specified position.</param>
        /// <param name="normal">An output param that contains the terrain normal at the specified position.</param>
        public void GetHeightAndNormal(Vector3 position, out float height, out Vector3 normal)
        {
            // store terrain space location of query point in local variable, positionOnTerrainSpace
            Vector3 positionOnTerrainSpace = position - heightmapPosition;

            // calculate the indexes from which to access the heightmap (positionOnHeightmapX and positionOnHeightmapZ) and 
            // the u and v coordinates used for interpolation (tx and tz)
            int positionOnHeightmapX = (int)positionOnTerrainSpace.X / (int)terrainScale;
            // The position must pass IsOnHeightmap first, because the +1 indexes below need a next
            // sample in both directions. The scale is cast to int, so this assumes a whole-number
            // terrainScale of at least 1. For example, X = 1285 at scale 10 gives cell 128.
            int positionOnHeightmapZ = (int)positionOnTerrainSpace.Z / (int)terrainScale;
           
            // tx and tz are the fractions across the cell, from 0 up to but not including 1. For
            // example, 1285 % 10 = 5, and 5 / 10 = 0.5.
            float tx = (positionOnTerrainSpace.X % terrainScale) / terrainScale;
            float tz = (positionOnTerrainSpace.Z % terrainScale) / terrainScale;
           
            // now interpolate the height value from the retrieved heightmap vertices using the calculated u and v values
            float topHeight = MathHelper.Lerp(heights[positionOnHeightmapX, positionOnHeightmapZ], heights[positionOnHeightmapX + 1, positionOnHeightmapZ], tx);
           
            // Bilinear blend: tx blends along X on both the Z and Z+1 rows, then tz blends between
            // the two rows.
            float bottomHeight = MathHelper.Lerp(heights[positionOnHeightmapX, positionOnHeightmapZ + 1], heights[positionOnHeightmapX + 1, positionOnHeightmapZ + 1], tx);
           
            height = MathHelper.Lerp(topHeight, bottomHeight, tz);

            // also interpolate the normal value from the those associated with each vertex
            Vector3 topNormal = Vector3.Lerp(normals[positionOnHeightmapX, positionOnHeightmapZ], normals[positionOnHeightmapX + 1, positionOnHeightmapZ], tx);
            Vector3 bottomNormal = Vector3.Lerp(normals[positionOnHeightmapX, positionOnHeightmapZ + 1], normals[positionOnHeightmapX + 1, positionOnHeightmapZ + 1], tx);
           
            normal = Vector3.Lerp(topNormal, bottomNormal, tz);
            // A blend of unit normals is shorter than unit length, so it is rescaled here.
            normal.Normalize();
        }
    }
   

    /// <summary>
    /// The content importer that imports a custom format into the game – see http://msdn.microsoft.com/en-us/library/bb447745.aspx
    /// for a description of these two functions
    /// </summary>
    public class HeightMapInfoReader : ContentTypeReader<HeightMapInfo>
    {
        /// <summary>
        /// The read order must match the order the content processor wrote: scale, width, height,
        /// heights in x-major order, then normals in the same order.
        /// </summary>
        protected override HeightMapInfo Read(ContentReader input, HeightMapInfo existingInstance)
        {
            // the first item written to the binary file serialized by the content pipeline extension is 
            // the terrain scale value. 
            // Read() retrieves this first as a float value.
            float terrainScale = input.ReadSingle();

            // read the width and height values cached by the content importer extension
            int width = input.ReadInt32();
            int height = input.ReadInt32();

            // declare the array of floats to record the heights and initialise an array of Vector3 values to record surface normals
            float[,] heights = new float[width, height];
            // Width and height are sample counts, not world sizes.
            Vector3[,] normals = new Vector3[width, height];

            // iterate over the binary file's content and retrieve the value stored for each height
            // correspond this to the appropriate height map array dimensions
            for (int x = 0; x < width; x++)
                for (int z = 0; z < height; z++)
                    heights[x, z] = input.ReadSingle();

            // read back the normal values stored for each vertex in the heightmap
            for (int x = 0; x < width; x++)
                for (int z = 0; z < height; z++)
                    normals[x, z] = input.ReadVector3();

            // create a new height map instance passing the read back information 
            // and return the newly created instance
            return new HeightMapInfo(heights, normals, terrainScale);
        }
    }
}
