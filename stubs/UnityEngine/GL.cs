// Stand-in for the Unity engine: UnityEngine.GL, immediate-mode drawing. Nothing is drawn; the matrix stack is kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GL
    {
        public const int TRIANGLES = 4;
        public const int TRIANGLE_STRIP = 5;
        public const int QUADS = 7;
        public const int LINES = 1;

        private static readonly Stack<Matrix4x4> s_Stack = new Stack<Matrix4x4>();

        /// <summary>The current model-view matrix.</summary>
        public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;

        public static void PushMatrix() { s_Stack.Push(modelview); }

        public static void PopMatrix()
        {
            if (s_Stack.Count > 0) modelview = s_Stack.Pop();
        }

        /// <summary>
        /// Only the model-view becomes identity; Unity's LoadOrtho also sets up an orthographic
        /// projection, which this stub keeps no matrix for.
        /// </summary>
        public static void LoadOrtho() { modelview = Matrix4x4.identity; }

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void TexCoord(Vector3 v) { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
