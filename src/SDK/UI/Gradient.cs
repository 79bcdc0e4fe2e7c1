/*
 * Mesh effect that tints a UI graphic with a vertical gradient, giving TopColor to the highest
 * vertex and BottomColor to the lowest. It rebuilds the vertex stream whenever Unity regenerates
 * the mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    using Vertex = UIVertex;

    [AddComponentMenu("自定义/UI/渐变色")]
    public class Gradient : BaseMeshEffect
    {
        public Color32 TopColor = Color.white;
        public Color32 BottomColor = Color.black;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            {
                List<Vertex> vertexList = new List<Vertex>();
                vh.GetUIVertexStream(vertexList);

                int count = vertexList.Count;
                ApplyGradient(vertexList, 0, count);

                vh.Clear();
                // GetUIVertexStream yields a triangle list with six vertices per quad, so after
                // clearing, the stream is written back with AddUIVertexTriangleStream.
                vh.AddUIVertexTriangleStream(vertexList);
            }
        }

        private void ApplyGradient(List<Vertex> vertexList, int start, int end)
        {
            if (end <= start || vertexList.Count == 0)
            {
                return;
            }

            // After the scan, top holds the smallest y and bottom the largest; both start from
            // vertex 0 rather than from start.
            float top = vertexList[0].position.y;
            float bottom = vertexList[0].position.y;
            for (int i = start; i < end; i++)
            {
                float y = vertexList[i].position.y;
                if (y > bottom) bottom = y;
                else if (y < top) top = y;
            }
            float uiElementHeight = bottom - top;

            for (int i = start; i < end; i++)
            {
                Vertex vertex = vertexList[i];
                // t is 0 at the lowest vertex, giving BottomColor, and 1 at the highest, giving
                // TopColor. E.g. with y from -10 to 10, a vertex at 0 gets the midpoint color.
                vertex.color = Color32.Lerp(BottomColor, TopColor, (vertex.position.y - top) / uiElementHeight);
                vertexList[i] = vertex;
            }
        }
    }
}    
