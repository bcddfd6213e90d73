using UnityEngine;

/// <summary>
/// One theme on the theme screen: four colours, hex without '#'. itemName keys its lock's progress.
/// </summary>
public class ThemeItemBtn : MonoBehaviour
{
    public string itemName;
    public string color1;
    public string color2;
    public string color3;
    public string color4;

    void Start()
    {
        // The saved theme is put on at once.
        if (DataBus.Instance.Color1 == this.color1)
            Ctrl.Instance.CMR.ChangeColor(this.color1, this.color2, this.color3, this.color4);
    }

    public void OnClick()
    {
        Ctrl.Instance.CMR.TweenColor(this.color1, this.color2, this.color3, this.color4);
        Ctrl.Instance.ChangeTheme(this.color1);
    }
}
