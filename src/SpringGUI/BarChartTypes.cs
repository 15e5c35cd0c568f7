/*
 * Enums for bar-chart orientation, calendar mode, display style and color gradient style, plus the
 * factory contract that draws a bar chart into a VertexHelper for a rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpringGUI
{
    public enum BarChartType
    {
        Horizontal, //水平
        Vertical, //垂直的
    }

    public enum E_CalendarType
    {
        Day,
        Month,
        Year,
    }

    public enum E_DisplayType
    {
        Standard,
        Chinese,
    }

    // 渐变方式  
    public enum ColorStyle
    {
        SingleNormal, // 单一条形单一颜色  
        SingleColorful, // 单一条形多种颜色  
        MultiNormal, // 多条形单一颜色  
        MultiColorufl //多条形多种颜色  
    }

    public interface IBarChartFactory
    {
        /// <summary>
        /// Because data defaults to null, callers may draw from the settings alone.
        /// </summary>
        VertexHelper DrawBarChart(VertexHelper vh, Rect rect, sgSettingBase baseSetting,
            BarChartSetting barChartSetting, BarChartData data = null);
    }
}
