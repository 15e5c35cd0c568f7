/*
 * Contract for a line chart: full drawing from data within a rect, plus separate mesh and axis
 * passes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpringGUI
{
    public interface ILineChart
    {
        VertexHelper DrawLineChart(VertexHelper vh, Rect rect, LineChartData basis);

        VertexHelper DrawMesh(VertexHelper vh);

        VertexHelper DrawAxis(VertexHelper vh);
    }
}
