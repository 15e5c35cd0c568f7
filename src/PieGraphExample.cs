/*
 * On start, feeds the assigned pie graph seven values through four Inject forms: a Pies wrapper, a
 * PieData list, parallel value and color lists, and values alone with no colors.
 */
using System.Collections.Generic;
using UnityEngine;

public class PieGraphExample : MonoBehaviour
{
    public SpringGUI.PieGraph PieGraph;

    void Start()
    {
        PieGraph.Inject(new SpringGUI.Pies(new List<SpringGUI.PieData>()
        {
            new SpringGUI.PieData(26, Color.white)
        }));

        PieGraph.Inject(new List<SpringGUI.PieData>()
        {
            new SpringGUI.PieData(22, Color.magenta),
            new SpringGUI.PieData(15, Color.red),
        });

        PieGraph.Inject(new List<float>() { 12, 10 }, new List<Color>() { Color.blue, Color.black });
        PieGraph.Inject(new List<float>() { 8, 7 });
    }
}
