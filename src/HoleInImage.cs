using UnityEngine;

public class HoleInImage : MonoBehaviour
{
	void Start()
	{
		Texture2D tex = new Texture2D(128,128);
		GetComponent<Renderer>().material.mainTexture = tex;

		for (int y = 0; y < tex.height; y++)
		{
			for (int x = 0; x < tex.width; x++)
			{
				Color color = ((x & y) != 0 ? Color.white : Color.gray);
				tex.SetPixel(x, y, color);
			}
		}

		tex.Apply();
	}
}
