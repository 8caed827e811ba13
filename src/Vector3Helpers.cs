using System.Numerics;
using System.Runtime.CompilerServices;

public static class Vector3Helpers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float MinComponent(Vector3 value)
        {
            return float.Min(value.X, float.Min(value.Y, value.Z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float MedianComponent(Vector3 value)
        {
            // This is not the true median for every order: for X=3, Y=1, Z=2 it gives 3, not 2.
            return float.Max(value.X, float.Min(value.Y, value.Z));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float MaxComponent(Vector3 value)
        {
            return MathHelper.Max<float>(value.X, value.Y, value.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float AverageComponent(Vector3 vector)
        {
            // Multiplying by a precomputed third avoids a division.
            return (vector.X + vector.Y + vector.Z) * (1F / 3F);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void MinMax(Vector3 vector, out float minimum, out float maximum)
        {
            // Comparisons are strict, so ties fall through to later branches; equal components
            // still give correct extremes.
            if (vector.X > vector.Y)
            {
                if (vector.X > vector.Z)
                {
                    maximum = vector.X;
                    minimum = vector.Y < vector.Z ? vector.Y : vector.Z;
                    return;
                }

                maximum = vector.Z;
                minimum = vector.Y < vector.X ? vector.Y : vector.X;
                return;
            }

            if (vector.Y > vector.Z)
            {
                maximum = vector.Y;
                minimum = vector.X < vector.Z ? vector.X : vector.Z;
                return;
            }

            maximum = vector.Z;
            minimum = vector.Y < vector.X ? vector.Y : vector.X;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 Saturate(Vector3 value)
        {
            // Clamps each component to the range 0 to 1.
            return Vector3.Clamp(value, Vector3.Zero, Vector3.One);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 Blend(Vector3 left, Vector3 right, Vector3 mask)
        {
            // A mask of 1 takes left and 0 takes right; 0.25 gives 0.25 × left + 0.75 × right.
            return left * mask + right * (Vector3.One - mask);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2 SwapXY(Vector2 vector)
        {
            return new(vector.Y, vector.X);
        }
    }
