/*
 * Contract for a data graph drawn in three parts, axis, base mesh and mesh, each taking and
 * returning a VertexHelper.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpringGUI
{
    public interface IDataGraphFactory
    {
        VertexHelper DrawAxis(VertexHelper vh, Rect rect);

        VertexHelper DrawBaseMesh(VertexHelper vh, Rect rect);

        VertexHelper DrawMesh(VertexHelper vh, Rect rect);
    }
}
