// Stand-in for the Unity engine's assets and Resources (UnityEngine: Resources, TextAsset, Texture, Texture2D, Sprite, AudioClip, Material), written for this project.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	// Reads text files from the Resources folder beside the program; a name without extension finds the file with any extension.
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string file = Locate(path);
			string name = Path.GetFileName(path);
			if (file != null && (type == typeof(TextAsset) || type == typeof(Object))) return new TextAsset(File.ReadAllBytes(file)) { name = name };
			// Art is not there: it gives a blank placeholder; an untyped load is taken for a sound.
			if (type == typeof(Sprite)) return Sprite.Blank(name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = name };
			if (type == typeof(AudioClip) || type == typeof(Object)) return new AudioClip { name = name };
			return null;
		}

		static string Locate(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Path.Combine(folder, path);
			if (File.Exists(file)) return file;
			string directory = Path.GetDirectoryName(file);
			if (!Directory.Exists(directory)) return null;
			return Directory.GetFiles(directory, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}

	public enum TextureFormat { RGB24, ETC_RGB4 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// No pixels are kept: nothing here draws or reads them.
		public void SetPixel(int x, int y, Color color) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		// Takes the size from a PNG header; other data leave the texture as it is.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		internal static Sprite Blank(string name) { return new Sprite { name = name }; }
	}

	public class AudioClip : Object
	{
		public float length { get { return 0; } }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}
}
