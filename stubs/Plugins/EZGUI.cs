// Stand-in for the EZ GUI plug-in: SpriteText.Text, UITextField.Text and UIManager.instance.FocusObject.
// The host's `type` command types into the focused field.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public virtual string Text { get { return text; } set { text = value ?? ""; } }
    public void SetColor(Color c) { color = c; }
    public void Hide(bool tf) { if (renderer) renderer.enabled = !tf; }
}

public class UITextField : SpriteText
{
    public int maxLength;
    public override string Text
    {
        get { return text; }
        set { text = value ?? ""; if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength); }
    }
}

public class UIManager : MonoBehaviour
{
    static UIManager made;
    public static UIManager instance
    {
        get { if (!made) { made = new GameObject("UIManager").AddComponent<UIManager>(); } return made; }
    }
    public object FocusObject;
}
