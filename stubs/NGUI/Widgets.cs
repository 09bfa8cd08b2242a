// Stand-in for NGUI's widgets and atlases (NGUI is outside code): UILabel, UISprite, UIRoot, UIAtlas
// and UIImageButton hold the state that the scripts set; art and drawing are not kept.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;
	public int depth;
	public float alpha { get { return color.a; } set { color = new Color(color.r, color.g, color.b, value); } }
	public void MakePixelPerfect() { }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite;
}
