// Stand-in for the 2D Toolkit plug-in (tk2d): sprites, text meshes and buttons. Not tk2d's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The sprite collection is Resources/SpriteNames.txt, one name a line, ids from 1.
public class tk2dSprite : MonoBehaviour {
	static List<string> names;

	static tk2dSprite() { Host.resetting += () => names = null; }

	public Color color { get; set; } = Color.white;
	public int spriteId { get; set; }

	public int GetSpriteIdByName(string name) { return Names().IndexOf(name) + 1; }
	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string spriteName) {
		int id = GetSpriteIdByName(spriteName);
		if (id == 0) Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
		else spriteId = id;
	}

	static List<string> Names() {
		if (names == null) {
			TextAsset list = Resources.Load("SpriteNames") as TextAsset;
			names = list == null ? new List<string>() : list.text.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
		}
		return names;
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text { get; set; } = "";
	public bool kerning { get; set; }
	public void Commit() { }
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonPressedEvent;

	// Stand-in only: the host part presses the button.
	public void Press() { ButtonPressedEvent?.Invoke(this); }
}
