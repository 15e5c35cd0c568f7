/*
 * Radar-chart contracts split into base and axis drawing and line drawing. IRadarFactory joins
 * both and adds one entry point that draws a whole radar from a rect and its data. RadarType lists
 * the chart variants.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpringGUI
{
    public enum RadarType
    {
        Base,
        Type1,
        Type2,
        Type3,
        Type4,
        Type5,
    }

    /// <summary>
    /// 基础的构建器
    /// </summary>
    public interface IRadarBase
    {
        VertexHelper DrawBase(VertexHelper vh);

        VertexHelper DrawAxis(VertexHelper vh);
    }

    /// <summary>
    /// 折线的构建器
    /// </summary>
    public interface IRadarline
    {
        VertexHelper DrawLine(VertexHelper vh);
    }

    /// <summary>
    ///  获取到雷达图的构建器
    /// </summary>
    public interface IRadarFactory : IRadarBase, IRadarline
    {
        /// <summary>
        /// Unlike DrawBase and DrawLine, this entry receives the rect and data directly.
        /// </summary>
        VertexHelper DrawRadar(VertexHelper vh, Rect rect, RadarBaseData radardata);
    }
}
