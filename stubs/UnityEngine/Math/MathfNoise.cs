// Stand-in for UnityEngine.Mathf.PerlinNoise (Unity engine): deterministic 2D gradient noise, roughly in [0, 1].
namespace UnityEngine
{
    public static partial class Mathf
    {
        static readonly int[] s_Perm = BuildPermutation();

        // Fixed pseudo-random permutation of 0..255, doubled to avoid index wrapping.
        static int[] BuildPermutation()
        {
            var p = new int[256];
            for (int i = 0; i < 256; i++) p[i] = i;
            // Noise values at given coordinates differ from Unity's, because this permutation
            // comes from its own fixed shuffle.
            uint s = 0x9E3779B9u;
            for (int i = 255; i > 0; i--)
            {
                s ^= s << 13; s ^= s >> 17; s ^= s << 5;
                int j = (int)(s % (uint)(i + 1));
                int t = p[i]; p[i] = p[j]; p[j] = t;
            }
            var perm = new int[512];
            for (int i = 0; i < 512; i++) perm[i] = p[i & 255];
            return perm;
        }

        static float NoiseFade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

        static float NoiseGrad(int hash, float x, float y)
        {
            switch (hash & 7)
            {
                case 0: return x + y;
                case 1: return -x + y;
                case 2: return x - y;
                case 3: return -x - y;
                case 4: return x;
                case 5: return -x;
                case 6: return y;
                default: return -y;
            }
        }

        public static float PerlinNoise(float x, float y)
        {
            int xi = FloorToInt(x), yi = FloorToInt(y);
            float xf = x - xi, yf = y - yi;
            xi &= 255; yi &= 255;
            float u = NoiseFade(xf), v = NoiseFade(yf);
            int[] p = s_Perm;
            int aa = p[p[xi] + yi], ab = p[p[xi] + yi + 1];
            int ba = p[p[xi + 1] + yi], bb = p[p[xi + 1] + yi + 1];
            float x1 = LerpUnclamped(NoiseGrad(aa, xf, yf), NoiseGrad(ba, xf - 1f, yf), u);
            float x2 = LerpUnclamped(NoiseGrad(ab, xf, yf - 1f), NoiseGrad(bb, xf - 1f, yf - 1f), u);
            // Raw range is about [-1, 1]; map to [0, 1] like Unity.
            return (LerpUnclamped(x1, x2, v) + 1f) * 0.5f;
        }
    }
}
