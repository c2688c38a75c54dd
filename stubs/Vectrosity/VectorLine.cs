// Stand-in for the Vectrosity asset-store plug-in: a VectorLine holds its points (points3, the list
// given), Draw3D counts a draw; there is no renderer here.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }
    public enum Joins { None, Weld }

    public class VectorLine
    {
        static Canvas canvas;
        public static Canvas canvas3D { get { return canvas ?? (canvas = new Canvas()); } }

        public string name;
        public List<Vector3> points3;
        public Material material;
        public float lineWidth;
        public LineType lineType;
        public Joins joins;
        /// <summary>Stand-in only: how many times the line was drawn.</summary>
        public int drawCount;

        public VectorLine(string name, List<Vector3> points, Material material, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points3 = points;
            this.material = material;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
        }

        public void Draw3D() { drawCount++; }
    }
}
