// Stand-in for the noise library: three-dimensional simplex noise, smooth, in -1..1.
public static class PerlinSimplexNoise
{
    static readonly int[] perm = new int[512];
    // The twelve gradients point from a cube's centre to the middles of its edges.
    static readonly int[,] gradients = { { 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 }, { 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 }, { 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 } };
    // Offsets of the second and third corners for each order of the axes.
    static readonly int[,] corners = { { 1, 0, 0, 1, 1, 0 }, { 1, 0, 0, 1, 0, 1 }, { 0, 0, 1, 1, 0, 1 }, { 0, 0, 1, 0, 1, 1 }, { 0, 1, 0, 0, 1, 1 }, { 0, 1, 0, 1, 1, 0 } };

    static PerlinSimplexNoise()
    {
        // A fixed shuffle of 0..255, repeated so that lookups need no wrapping.
        System.Random shuffle = new System.Random(1);
        for (int i = 0; i < 256; i++)
        {
            perm[i] = i;
        }
        for (int i = 255; i > 0; i--)
        {
            int j = shuffle.Next(i + 1);
            (perm[i], perm[j]) = (perm[j], perm[i]);
        }
        for (int i = 0; i < 256; i++)
        {
            perm[i + 256] = perm[i];
        }
    }

    public static float noise(float x, float y, float z)
    {
        // Skews space so that the simplex holding the point has its first corner on whole numbers.
        float skew = (x + y + z) / 3f;
        int i = (int)System.Math.Floor(x + skew), j = (int)System.Math.Floor(y + skew), k = (int)System.Math.Floor(z + skew);
        float unskew = (i + j + k) / 6f;
        float x0 = x - i + unskew, y0 = y - j + unskew, z0 = z - k + unskew;
        int order = x0 >= y0 ? (y0 >= z0 ? 0 : x0 >= z0 ? 1 : 2) : (y0 < z0 ? 3 : x0 < z0 ? 4 : 5);
        return 32f * (Corner(i, j, k, x0, y0, z0, 0, 0, 0, 0f)
            + Corner(i, j, k, x0, y0, z0, corners[order, 0], corners[order, 1], corners[order, 2], 1f / 6f)
            + Corner(i, j, k, x0, y0, z0, corners[order, 3], corners[order, 4], corners[order, 5], 2f / 6f)
            + Corner(i, j, k, x0, y0, z0, 1, 1, 1, 3f / 6f));
    }

    static float Corner(int i, int j, int k, float x0, float y0, float z0, int di, int dj, int dk, float unskew)
    {
        float x = x0 - di + unskew, y = y0 - dj + unskew, z = z0 - dk + unskew;
        float falloff = 0.6f - x * x - y * y - z * z;
        if (falloff < 0)
        {
            return 0;
        }
        int g = perm[((i + di) & 255) + perm[((j + dj) & 255) + perm[(k + dk) & 255]]] % 12;
        falloff *= falloff;
        return falloff * falloff * (gradients[g, 0] * x + gradients[g, 1] * y + gradients[g, 2] * z);
    }
}
