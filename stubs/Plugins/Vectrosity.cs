// Stand-in for the Vectrosity line-drawing plug-in: keeps the line data and the vector camera; nothing is drawn.
using System;
using UnityEngine;

public enum LineType { Continuous }

public enum Joins { Weld }

public class VectorLine
{
	public int minDrawIndex;
	public int maxDrawIndex;
	internal string name;
	internal Vector2[] points;
	internal Material material;
	internal float width;
	internal LineType lineType;
	internal Joins joins;
	internal float textureScale = 1f;

	// The line keeps the caller's point array, so later writes to that array change the line.
	public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins)
	{
		this.name = name;
		this.points = points;
		this.material = material;
		this.width = width;
		this.lineType = lineType;
		this.joins = joins;
		maxDrawIndex = points.Length - 1;
	}
}

public static class Vector
{
	const int VectorLayer = 31;
	static Camera cam;
	static int camDepth; // the engine stand-in's Camera has no depth; nothing reads it

	/// <summary>The camera that draws the lines: "VectorCam", made on first use and kept across scene loads.</summary>
	public static Camera GetCamera()
	{
		if (cam != null) return cam;
		GameObject go = GameObject.Find("VectorCam");
		if (go == null)
		{
			go = new GameObject("VectorCam");
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		cam = go.GetComponent<Camera>();
		if (cam == null) cam = go.AddComponent<Camera>();
		cam.cullingMask = 1 << VectorLayer;
		return cam;
	}

	public static void SetVectorCamDepth(int depth) { GetCamera(); camDepth = depth; }

	// Drawing a line needs the vector camera; the points between minDrawIndex and maxDrawIndex are what it would show.
	public static void DrawLine(VectorLine line) { GetCamera(); }

	public static void DestroyLine(ref VectorLine line) { line = null; }

	public static void ZeroPointsInLine(VectorLine line) { Array.Clear(line.points, 0, line.points.Length); }

	public static void SetTextureScale(VectorLine line, float scale) { line.textureScale = scale; }
}
