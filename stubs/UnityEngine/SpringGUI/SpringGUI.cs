// Stand-in for the parts of the SpringGUI charts library the scripts use but src/SpringGUI lacks:
// the pie and function graphs keep what they are given; nothing is drawn. Unity does not run here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpringGUI
{
    /// <summary>One slice of a pie: its value and colour.</summary>
    [Serializable]
    public class PieData
    {
        public float Value;
        public Color Color;

        public PieData(float value, Color color)
        {
            Value = value;
            Color = color;
        }
    }

    /// <summary>A set of pie slices.</summary>
    public class Pies
    {
        public List<PieData> Data;

        public Pies(List<PieData> data)
        {
            Data = data;
        }
    }

    /// <summary>A pie chart; each Inject replaces the slices it shows.</summary>
    public class PieGraph : MaskableGraphic
    {
        public List<PieData> Data { get; private set; }

        public void Inject(Pies pies)
        {
            Data = pies.Data;
        }

        public void Inject(List<PieData> data)
        {
            Data = data;
        }

        // Values and colours are paired by index.
        public void Inject(List<float> values, List<Color> colors)
        {
            Data = new List<PieData>();
            for (int i = 0; i < values.Count; i++)
            {
                Data.Add(new PieData(values[i], colors[i]));
            }
        }

        public void Inject(List<float> values)
        {
            Inject(values, values.ConvertAll(v => Color.white));
        }
    }

    /// <summary>A function to plot, with its line colour and width.</summary>
    public class FunctionFormula
    {
        public Func<float, float> Formula;
        public Color FormulaColor;
        public float FormulaWidth;

        public FunctionFormula(Func<float, float> formula, Color formulaColor, float formulaWidth)
        {
            Formula = formula;
            FormulaColor = formulaColor;
            FormulaWidth = formulaWidth;
        }
    }

    /// <summary>A graph of functions; each Inject adds to the functions it plots.</summary>
    public class FunctionalGraph : MaskableGraphic
    {
        public List<FunctionFormula> Formulas { get; } = new List<FunctionFormula>();

        public void Inject(Func<float, float> formula, Color formulaColor, float formulaWidth)
        {
            Formulas.Add(new FunctionFormula(formula, formulaColor, formulaWidth));
        }

        public void Inject(FunctionFormula formula)
        {
            Formulas.Add(formula);
        }

        public void Inject(List<FunctionFormula> formulas)
        {
            Formulas.AddRange(formulas);
        }
    }

    // Parameter types of the chart builder interfaces in src/SpringGUI; no builder is written.
    public class sgSettingBase
    {
    }

    public class BarChartSetting
    {
    }

    public class BarChartData
    {
    }

    public class RadarBaseData
    {
    }

    public class LineChartData
    {
    }
}
