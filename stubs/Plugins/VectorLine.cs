// Stand-in for the Vectrosity line renderer: a VectorLine holds what would be drawn (name, points,
// material, width, colour and the object it is drawn for); nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public string name;
		public Vector3[] points;
		public Material material;
		public float lineWidth;
		public Color color;
		public Transform drawTransform;

		public VectorLine(string name, Vector3[] points, Material material, float width)
		{
			this.name = name;
			this.points = points;
			this.material = material;
			lineWidth = width;
		}
	}
}
