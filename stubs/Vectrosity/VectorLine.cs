// Stand-in for the Vectrosity asset-store plug-in: a VectorLine holds its points (points3, the list
// given); Draw3D stands in for the renderer and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous }
    public enum Joins { Weld }

    public class VectorLine
    {
        static Canvas canvas;
        public static Canvas canvas3D { get { return canvas ?? (canvas = new Canvas()); } }

        public List<Vector3> points3;

        public VectorLine(string name, List<Vector3> points, Material material, float width, LineType lineType, Joins joins)
        {
            points3 = points;
        }

        public void Draw3D() { }
    }
}
