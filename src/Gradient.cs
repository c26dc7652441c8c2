/*
 * Recolours the vertices of a UI Graphic's mesh so that each quad gets topColor on some corners
 * and bottomColor on the others, giving a two-colour gradient. ModifyMesh reads the flat triangle
 * stream, ModifyVertices assigns the colours, and the mesh is then rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;
    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {

        if (!IsActive())
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        ModifyVertices(vertexList);
        // Clearing and re-adding as a triangle stream matches the flat six-per-quad list that
        // GetUIVertexStream returned.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    public void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
        {
            return;
        }
        int count = vertexList.Count;
        if (count > 0)
        {
            // Works in groups of six vertices, two triangles per quad: positions 0, 1 and 5 take
            // topColor, and positions 2, 3 and 4 take bottomColor.
            for (int i = 0; i < vertexList.Count; i += 6)
            {
                ChangeColor(ref vertexList, i, topColor);
                ChangeColor(ref vertexList, i + 1, topColor);
                ChangeColor(ref vertexList, i + 2, bottomColor);
                ChangeColor(ref vertexList, i + 3, bottomColor);
                ChangeColor(ref vertexList, i + 4, bottomColor);
                ChangeColor(ref vertexList, i + 5, topColor);
            }
        }
    }
    void ChangeColor(ref List<UIVertex> verList, int index, Color color)
    {
        // UIVertex is a struct, so the modified copy has to be written back to the list for the
        // change to take effect.
        UIVertex ver = verList[index];
        ver.color = color;
        verList[index] = ver;
    }
}
