// Stand-in for the Unity engine: the HUD's image, which holds its fill.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    private float fill = 1;

    public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
}
