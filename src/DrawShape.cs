using System;
using System.Buffers.Binary;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Builds the vector lines of the game's shapes from their point data.
/// </summary>
public class DrawShape
{
	/// <summary>
	/// The asset's bytes are the points, three little-endian floats each.
	/// </summary>
	public static VectorLine BuildBeams(TextAsset byteArray, GameObject obj, Material material, string name, Color color, float width)
	{
		byte[] bytes = byteArray.bytes;
		Vector3[] points = new Vector3[bytes.Length / 12];

		for (int i = 0; i < points.Length; i++)
		{
			ReadOnlySpan<byte> point = bytes.AsSpan(i * 12, 12);
			points[i] = new Vector3(BinaryPrimitives.ReadSingleLittleEndian(point), BinaryPrimitives.ReadSingleLittleEndian(point.Slice(4)), BinaryPrimitives.ReadSingleLittleEndian(point.Slice(8)));
		}

		VectorLine line = new VectorLine(name, points, material, width);
		line.color = color;
		line.drawTransform = obj.transform;
		return line;
	}
}
