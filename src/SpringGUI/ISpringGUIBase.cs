/*
 * Mesh helper contract: solid or dotted quads between two points with a line width defaulting to
 * 2, and single UI vertices built from a point and color, with an optional uv.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpringGUI
{
    public interface ISpringGUIBase
    {
        UIVertex[] GetQuad(Vector2 startPos, Vector2 endPos, Color color0, float LineWidth = 2);

        VertexHelper GetQuad(VertexHelper vh, Vector2 startPos, Vector2 endPos, Color color0, float LineWidth = 2);

        VertexHelper GetQuadDottedline(VertexHelper vh, Vector2 startpos, Vector2 endPos, Color color0,
            float lineWidth = 2);

        UIVertex GetUIVertex(Vector2 point, Color color0);
        UIVertex GetUIVertex(Vector2 point, Color color0, Vector2 uv);
    }
}
