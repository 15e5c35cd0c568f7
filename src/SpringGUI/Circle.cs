/*
 * A maskable UI graphic holding a Color and a Radian value. Its mesh population empties the vertex
 * helper on each rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpringGUI
{
    public class Circle : MaskableGraphic
    {
        public enum CircleType
        {
            One,
            Two
        }

        public Color Color = Color.white;
        public float Radian = 10;

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
