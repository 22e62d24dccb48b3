/*
 * Recolours a UI graphic's vertices with a two-colour gradient along its vertical or horizontal
 * extent. ModifyMesh reads the vertex stream to find the mesh's lowest and highest position on the
 * chosen axis. It then maps each vertex's position to 0..1 across that span, shifts the result by
 * Offset and blends between the two colours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 109 // Disable warning about redundant 'new' keyword
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    public enum Type
    {
        Vertical,
        Horizontal
    };

    [SerializeField]
    Color32 StartColor = Color.white;

    [SerializeField]
    Color32 EndColor = Color.black;

    [SerializeField]
    public Type GradientType;

    [SerializeField]
    [Range(-1.5f, 1.5f)]
    public float Offset;

    /// <summary>
    /// Runs whenever the graphic rebuilds its mesh. An inactive effect or an empty mesh leaves the
    /// vertices untouched.
    /// </summary>
    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
            return;

        var vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        switch (GradientType)
        {
            case Type.Vertical:

                float bottomY = vertexList[0].position.y;
                float topY = vertexList[0].position.y;
                float y = 0f;

                // Vertex 0 starts as both bounds, and each other vertex widens them. A value above
                // the top cannot also be below the bottom, so the else branch is enough.
                for (int i = count - 1; i >= 1; --i)
                {
                    y = vertexList[i].position.y;
                    if (y > topY)
                    {
                        topY = y;
                    }
                    else if (y < bottomY)
                    {
                        bottomY = y;
                    }
                }

                float uiElementHeight = 1 / (topY - bottomY);

                UIVertex vertex = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; ++i)
                {
                    helper.PopulateUIVertex(ref vertex, i);
                    // The bottom gets EndColor and the top gets StartColor, and Color32.Lerp
                    // clamps t to 0..1. With Offset 0.5, a vertex halfway up gives t 0, so the
                    // lower half is all EndColor and the top only reaches the midpoint blend.
                    vertex.color = Color32.Lerp(EndColor, StartColor, ((vertex.position.y - bottomY) * uiElementHeight) - Offset);
                    helper.SetUIVertex(vertex, i);
                }
                break;
            case Type.Horizontal:
                float bottomX = vertexList[0].position.x;
                float topX = vertexList[0].position.x;
                float x = 0f;

                for (int i = count - 1; i >= 1; --i)
                {
                    x = vertexList[i].position.x;
                    if (x > topX)
                    {
                        topX = x;
                    }
                    else if (x < bottomX)
                    {
                        bottomX = x;
                    }
                }

                float uiElementWidth = 1 / (topX - bottomX);

                UIVertex vertex1 = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; ++i)
                {
                    helper.PopulateUIVertex(ref vertex1, i);
                    vertex1.color = Color32.Lerp(EndColor, StartColor, ((vertex1.position.x - bottomX) * uiElementWidth) - Offset);
                    helper.SetUIVertex(vertex1, i);
                }
                break;

            default:
                break;
        }
    }
}
