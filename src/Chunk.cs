using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One part of the world grid. Draws the generator's blocks as a land mesh with a collider and a
/// liquid mesh without one, and applies the block edits that Pickaxe sends up.
/// </summary>
public class Chunk : MonoBehaviour
{
    public Generator generator;
    public Vector3 blockSize;
    public Vector3 position;
    public Transform playerObj;
    public int textureSize = 1;
    public bool generated;
    [HideInInspector]
    public Transform myTransform;

    MeshFilter liquidFilter;
    static readonly Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };

    void Awake()
    {
        // Generator reads myTransform from every chunk as soon as it exists.
        OnInstantiate();
    }

    public void OnInstantiate()
    {
        myTransform = transform;
    }

    public void BuildLandMesh()
    {
        Mesh mesh = BuildMesh(false);
        GetComponent<MeshFilter>().mesh = mesh;
        GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    public void BuildLiquidMesh()
    {
        // Water sits on a child with no collider, so the pickaxe reaches the blocks under it.
        if (liquidFilter == null)
        {
            GameObject liquid = new GameObject("Liquid");
            liquid.transform.SetParent(transform, false);
            liquidFilter = liquid.AddComponent<MeshFilter>();
            liquid.AddComponent<MeshRenderer>().sharedMaterial = GetComponent<Renderer>().sharedMaterial;
        }
        liquidFilter.mesh = BuildMesh(true);
    }

    public void Degenerate()
    {
        // Far chunks are passed in at every scan; only a built one has anything to drop.
        if (generated)
        {
            GetComponent<MeshFilter>().mesh = null;
            GetComponent<MeshCollider>().sharedMesh = null;
            if (liquidFilter != null)
            { liquidFilter.mesh = null; }
            generated = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// info[0] is the centre of the edited cell and info[1].x the new block, 0 to break.
    /// </summary>
    void UpdateBlock(Vector3[] info)
    {
        Vector3 cell = new Vector3(Mathf.Floor(info[0].x), Mathf.Floor(info[0].y), Mathf.Floor(info[0].z));
        generator.UpdateBlock(cell, (int)info[1].x, false);

        // The cell may lie in a neighbour of this chunk, and a cell on a chunk face also changes
        // the chunk beside that face.
        Vector3 chunk = new Vector3(Mathf.Floor(cell.x / blockSize.x), Mathf.Floor(cell.y / blockSize.y), Mathf.Floor(cell.z / blockSize.z));
        RebuildChunk(chunk);
        for (int i = 0; i < 3; i++)
        {
            float local = cell[i] - chunk[i] * blockSize[i];
            if (local == 0)
            { RebuildChunk(chunk - axes[i]); }
            if (local == blockSize[i] - 1)
            { RebuildChunk(chunk + axes[i]); }
        }
    }

    void RebuildChunk(Vector3 chunk)
    {
        generator.UpdateChunkLandMesh(chunk);
        generator.UpdateChunkLiquidMesh(chunk);
    }

    static bool IsLiquid(int block)
    {
        return block >= 11 && block <= 20;
    }

    /// <summary>
    /// Faces of the land or water blocks that border a cell they can be seen from. The cube of cell
    /// (x, y, z) spans x..x+1, y..y+1, z..z+1 in the chunk's space.
    /// </summary>
    Mesh BuildMesh(bool liquid)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();
        Vector3 origin = Vector3.Scale(position, blockSize);

        for (int x = 0; x < blockSize.x; x++)
        {
            for (int y = 0; y < blockSize.y; y++)
            {
                for (int z = 0; z < blockSize.z; z++)
                {
                    Vector3 cell = new Vector3(x, y, z);
                    int block = generator.GetBlock(origin + cell);
                    if (block <= 0 || IsLiquid(block) != liquid)
                    { continue; }
                    // Tile n of the atlas, for block n + 1, is in column n / side and row n % side.
                    Vector2 tile = new Vector2((block - 1) / textureSize, (block - 1) % textureSize);

                    // Faces 0-2 look along +x, +y, +z and faces 3-5 the other way.
                    for (int i = 0; i < 6; i++)
                    {
                        Vector3 normal = i < 3 ? axes[i] : -axes[i - 3];
                        int next = generator.GetBlock(origin + cell + normal);
                        // Land shows against empty cells and water, water only against empty cells.
                        if (next != 0 && (liquid || !IsLiquid(next)))
                        { continue; }

                        // Corners go clockwise seen from the front, so the face looks outward.
                        Vector3 u = axes[(i + 1) % 3], v = axes[(i + 2) % 3];
                        if (i >= 3)
                        { (u, v) = (v, u); }
                        Vector3 corner = i < 3 ? cell + normal : cell;
                        int first = vertices.Count;
                        vertices.AddRange(new[] { corner, corner + u, corner + u + v, corner + v });
                        normals.AddRange(new[] { normal, normal, normal, normal });
                        triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
                        uv.AddRange(new[] { Tile(tile, 0, 0), Tile(tile, 1, 0), Tile(tile, 1, 1), Tile(tile, 0, 1) });
                    }
                }
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }

    Vector2 Tile(Vector2 tile, float u, float v)
    {
        return new Vector2((tile.x + u) / textureSize, (tile.y + v) / textureSize);
    }
}
