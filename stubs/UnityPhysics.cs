// Stand-in for the game engine's meshes, colliders, textures and raycasts (UnityEngine). Meshes and
// textures are kept in memory; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        internal Vector3 min, max;
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        /// <summary>
        /// Setting the vertices also sets the bounds that raycasts test first.
        /// </summary>
        public Vector3[] vertices
        {
            get { return points; }
            set
            {
                points = value;
                min = value.Aggregate(value.FirstOrDefault(), Vector3.Min);
                max = value.Aggregate(value.FirstOrDefault(), Vector3.Max);
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// The stub reads this mesh at each raycast, so edits to it count at once; Unity bakes the
        /// mesh when it is assigned, and later edits need it to be assigned again.
        /// </summary>
        public Mesh sharedMesh;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        // Uploads the pixels to the graphics card in the engine; there is none here.
        public void Apply()
        {
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Transform transform;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest front face of the active mesh colliders on the mask's layers that the ray
        /// meets within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            direction = direction.normalized;
            foreach (GameObject gameObject in Engine.objects)
            {
                // Only a MeshCollider is tested, so a BoxCollider is never hit in this stub,
                // whereas Unity's Raycast also hits box and other primitive colliders.
                MeshCollider collider = gameObject.GetComponent<MeshCollider>();
                if (collider == null || !collider.enabled || collider.sharedMesh == null || !gameObject.activeInHierarchy || (layerMask & (1 << gameObject.layer)) == 0)
                {
                    continue;
                }
                // The ray in the collider's own space, where a step of d is a unit of world distance.
                Transform t = gameObject.transform;
                Vector3 o = t.InverseTransformPoint(origin);
                Vector3 d = t.InverseTransformPoint(origin + direction) - o;
                Mesh mesh = collider.sharedMesh;
                if (!MeetsBox(o, d, mesh.min, mesh.max, hitInfo.distance))
                {
                    continue;
                }
                Vector3[] v = mesh.vertices;
                int[] tris = mesh.triangles;
                for (int i = 0; i < tris.Length; i += 3)
                {
                    Vector3 a = v[tris[i]], b = v[tris[i + 1]], c = v[tris[i + 2]];
                    Vector3 n = Vector3.Cross(b - a, c - a);
                    float along = Vector3.Dot(d, n);
                    if (along >= 0)
                    {
                        continue;
                    }
                    float distance = Vector3.Dot(a - o, n) / along;
                    Vector3 p = o + d * distance;
                    if (distance < 0 || distance >= hitInfo.distance || Vector3.Dot(Vector3.Cross(b - a, p - a), n) < 0 || Vector3.Dot(Vector3.Cross(c - b, p - b), n) < 0 || Vector3.Dot(Vector3.Cross(a - c, p - c), n) < 0)
                    {
                        continue;
                    }
                    hitInfo = new RaycastHit { distance = distance, point = origin + direction * distance, normal = t.TransformDirection(n).normalized, transform = t };
                }
            }
            return hitInfo.transform != null;
        }

        static bool MeetsBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, float range)
        {
            float near = 0, far = range;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far;
        }
    }
}
