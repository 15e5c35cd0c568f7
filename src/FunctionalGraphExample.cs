/*
 * On start, registers four curves with the assigned graph through three Inject forms: a bare
 * function with a color and a number, one FunctionFormula, and a FunctionFormula list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FunctionalGraphExample : MonoBehaviour
{
    public SpringGUI.FunctionalGraph FunctionalGraph;

    void Start()
    {
        FunctionalGraph.Inject(Mathf.Sin, Color.red, 2);
        FunctionalGraph.Inject(new SpringGUI.FunctionFormula(Mathf.Cos, Color.green, 2));
        FunctionalGraph.Inject(new List<SpringGUI.FunctionFormula>()
        {
            new SpringGUI.FunctionFormula(Mathf.Log10, Color.yellow, 2),
            new SpringGUI.FunctionFormula(Mathf.Abs, Color.cyan, 2),
        });
    }
}
