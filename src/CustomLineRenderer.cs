using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a line's points with a width and a colour each; the mesh is built from them by the
/// renderer.
/// </summary>
public class CustomLineRenderer : MonoBehaviour {
	public List<Vector3> positions = new List<Vector3>();
	public List<float> widths = new List<float>();
	public List<Color> colors = new List<Color>();

	public void SetVertexCount(int count){
		Resize(positions, count, Vector3.zero);
		Resize(widths, count, 1f);
		Resize(colors, count, Color.white);
	}

	static void Resize<T>(List<T> list, int count, T value){
		if(list.Count > count) list.RemoveRange(count, list.Count - count);
		while(list.Count < count) list.Add(value);
	}

	public void SetPosition(int index, Vector3 position){
		positions[index] = position;
	}

	public void SetWidth(int index, float width){
		widths[index] = width;
	}

	// The points up to the one nearest pos take the start colour, the rest the end colour.
	public void SetColor(Color start, Color end, Vector3 pos){
		int nearest = 0;
		for(int i = 1; i < positions.Count; i++){
			if(Vector3.Distance(positions[i], pos) < Vector3.Distance(positions[nearest], pos)) nearest = i;
		}
		for(int i = 0; i < colors.Count; i++){
			colors[i] = i <= nearest ? start : end;
		}
	}
}
