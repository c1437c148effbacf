// The host's part: turns typed commands into frames, button presses, taps, drags and keys, and
// tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

public static class Commands
{
	public const float FrameTime = 1f / 60f;

	public static string Run(string line)
	{
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		switch (w[0])
		{
			case "wait":
				Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
				return "";
			case "press":
				string[] target = w[1].Split('#');
				string[] call = w[2].Split(' ', 2);
				return Press(target[0], target.Length > 1 ? int.Parse(target[1]) : 1, call[0], call.Length > 1 ? call[1] : null);
			case "tap":
				return Tap(int.Parse(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture));
			case "drag":
				return Drag(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
			case "key":
				Host.PressKey(KeyCode.Escape);
				return "";
			case "show":
				return Show();
		}
		return "unknown command: " + line + "\n";
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60f) && !Host.QuitCalled; i++)
			Host.RunFrame(FrameTime);
	}

	/// <summary>
	/// A button: the method, with its argument as an int, a bool or a string, on the n-th active
	/// component of the type, counted from 1.
	/// </summary>
	public static string Press(string typeName, int n, string method, string arg)
	{
		MonoBehaviour[] found = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c.GetType().Name == typeName).ToArray();
		if (found.Length < n)
			return "no active " + typeName + " #" + n + "\n";
		object value = arg;
		if (int.TryParse(arg, out int i))
			value = i;
		else if (bool.TryParse(arg, out bool b))
			value = b;
		found[n - 1].gameObject.SendMessage(method, value);
		return "";
	}

	static IEnumerable<Tile> Tiles()
	{
		foreach (Transform t in GameController.instance.transform)
			if (t.gameObject.activeSelf && t.GetComponent<Tile>() != null)
				yield return t.GetComponent<Tile>();
	}

	/// <summary>
	/// The lanes a tile covers: a fat tile two, the info tile all four.
	/// </summary>
	static bool Covers(Tile tile, int lane)
	{
		if (tile.GetComponent<TilePoolEntity>().id == TilePoolId.tileStartInfo)
			return true;
		int first = Mathf.RoundToInt(tile.transform.localPosition.x / 270f) + 2;
		return lane >= first && lane < first + (tile is TileFat ? 2 : 1);
	}

	/// <summary>
	/// A touch: the frontmost active tile whose rectangle holds the point gets OnMouseDown.
	/// </summary>
	public static string Tap(int lane, float y)
	{
		if (GameController.instance == null || !GameController.instance.gameObject.activeInHierarchy)
			return "no playfield\n";
		Tile hit = Tiles().LastOrDefault(t => Covers(t, lane) && y >= t.transform.localPosition.y && y < t.transform.localPosition.y + t.tileHeight);
		if (hit != null)
			hit.gameObject.SendMessage("OnMouseDown");
		return "";
	}

	public static string Drag(string name, float dy)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			return "no active " + name + "\n";
		go.transform.localPosition = go.transform.localPosition + new Vector3(0f, dy, 0f);
		return "";
	}

	static string Kind(Tile tile)
	{
		TilePoolId id = tile.GetComponent<TilePoolEntity>().id;
		if (tile.isPointerDown)
			return "pressed";
		if (id == TilePoolId.tileRed || id == TilePoolId.tileRedStart || id == TilePoolId.tileRedLong || id == TilePoolId.tileRedFat)
			return "red";
		if (tile.isBonus)
			return "gold";
		return tile.isBlack ? "black" : "white";
	}

	/// <summary>
	/// Each active text on screen (a menu slid one screen aside is not) with its name, then each
	/// tile on screen, lowest first.
	/// </summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		float halfWidth = 960f * Camera.main.aspect;
		foreach (TextMeshPro text in UnityEngine.Object.FindObjectsOfType<TextMeshPro>())
			if (Mathf.Abs(text.transform.position.x) < halfWidth)
				sb.AppendLine(text.name + ": " + text.text);
		if (GameController.instance != null && GameController.instance.gameObject.activeInHierarchy)
		{
			float top = 1920f / CameraControl.instance.scaleY;
			foreach (Tile tile in Tiles().OrderBy(t => t.transform.localPosition.y).ThenBy(t => t.transform.localPosition.x))
			{
				Vector3 pos = tile.transform.localPosition;
				if (pos.y < top && pos.y + tile.tileHeight > 0)
					sb.AppendLine("tile lane " + (Mathf.RoundToInt(pos.x / 270f) + 2) + " y " + Mathf.RoundToInt(pos.y) + " height " + Mathf.RoundToInt(tile.tileHeight) + " " + Kind(tile));
			}
		}
		return sb.ToString();
	}
}
