/*
 * Converts positions between a centered, y-up scene space and a 1920 by 1080 style pixel space,
 * where y points down and the origin is at the top-left. Each conversion comes in a matching pair:
 * ToGridSpace/FromGridSpace, ToScenePosition/FromScenePosition and
 * ToCenteredCanvas/FromCenteredCanvas. The "To" side flips y, adds the offset and scales by 100.
 * The "From" side does the same steps in reverse order. IsNearlyEqual compares two points by their
 * squared distance.
 */
using TBGFV.DataModel;
using TBGFV_UNITY.Mono;
using UnityEngine;
using WelteLor.Serialization;
using UnityEngine.UI;

namespace AnimationEngine
{
    public static class VectorExtensions
    {
        private static float scale = 100f;
        /// <summary>
        /// offset * scale = (960, 540), which equals (halfWidth, halfHeight). So the scene origin
        /// maps to the same pixel as the canvas center.
        /// </summary>
        private static Vector3 offset = new Vector3(9.6f, 5.4f);
        private static float halfWidth = 960;
        private static float halfHeight = 540;

        public static Vector3 ToGridSpace(this Vector3 position)
        {
            Vector3 result = position;
            // Example: (1, 2, z) flips to (1, -2), shifts to (10.6, 3.4) and scales to (1060, 340,
            // z). z is neither offset nor scaled.
            result.y = -result.y;
            result += offset;
            result.x *= scale;
            result.y *= scale;
            return result;
        }

        public static Vector2 ToCanvasPosition(this Vector2 position)
        {
            // Example: (0, 0) becomes (960, 540). The y flip means larger input y moves the point
            // up the canvas.
            Vector3 result = position;
            result.x = position.x + halfWidth;
            result.y = halfHeight - position.y;
            return result;
        }

        public static Vector2 ToScenePosition(this Vector2 position)
        {
            // Same math as ToGridSpace, done in a Vector3. The z component is dropped when the
            // result is returned as a Vector2.
            Vector3 result = position;
            result.y = -result.y;
            result += offset;
            result.x *= scale;
            result.y *= scale;
            return result;

        }




        public static Vector3 FromGridSpace(this Vector3 position)
        {
            Vector3 result = position;
            // Undoes ToGridSpace: (1060, 340) becomes (10.6, 3.4), then (1, -2), and the flip
            // gives (1, 2).
            result.x /= scale;
            result.y /= scale;
            result -= offset;
            result.y = -result.y;
            return result;
        }

        public static Vector2 FromScenePosition(this Vector2 position)
        {
            Vector3 result = position;
            result.x /= scale;
            result.y /= scale;
            result -= offset;
            result.y = -result.y;
            return result;
        }


        public static Vector3 ToCenteredCanvas(this Vector3 position)
        {
            // Example: (960, 540, z) becomes (0, 0, z). Applying FromCenteredCanvas to the result
            // returns the original point.
            Vector3 result = new Vector3(position.x - halfWidth, -position.y + halfHeight, position.z);
            return result;

        }

        public static Vector2 ToCenteredCanvasPosition(this Vector2 position)
        {
            Vector2 result = new Vector2(position.x - halfWidth, -position.y + halfHeight);
            return result;
        }
        public static Vector3 FromCenteredCanvas(this Vector3 position)
        {
            // The y step 540 - y undoes itself, so only x changes direction between this and
            // ToCenteredCanvas.
            Vector3 result = new Vector3(position.x + halfWidth, -1 * position.y + halfHeight, position.z);
            return result;
        }
        public static Vector2 FromCenteredCanvasPosition(this Vector2 position)
        {
            Vector2 result = new Vector2(position.x + halfWidth, -1 * position.y + halfHeight);
            return result;
        }
        public static Vector3 ToScaledGrid(this Vector3 position)
        {
            // Same x and y as ToGridSpace, but the two-argument constructor sets z to 0 rather
            // than keeping it.
            Vector3 result = new Vector3((position.x + offset.x) *scale, (-1 * position.y + offset.y) * scale);
            return result;
        }

        public static bool IsNearlyEqual(Vector2 first, Vector2 second, float tolerance = 0.0000000001f)
        {
           // The tolerance is compared against the squared distance. The default 1e-10 therefore
           // means a distance below about 1e-5.
           return Vector2.SqrMagnitude(first - second) < tolerance;
        }

    }

}
