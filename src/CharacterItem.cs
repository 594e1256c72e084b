using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fighter entry in ArcadeView's list. ArcadeView wires BTN_CHOOSE's clicks itself.
/// </summary>
public class CharacterItem : MonoBehaviour
{
    public Button BTN_CHOOSE;
    public Image IMG_AVATAR;
    public Image IMG_BG;

    private static Color SELECTED_COLOR = new Color(241f / 255f, 1f, 0f);
    /// <summary>
    /// Tint of a locked fighter's avatar.
    /// </summary>
    private static Color LOCKED_COLOR = new Color(0.3f, 0.3f, 0.3f, 1f);

    /// <summary>
    /// The chosen fighter's background is tinted yellow, the others are left white.
    /// </summary>
    public void SetChoosed(bool isChoosed)
    {
        IMG_BG.color = isChoosed ? SELECTED_COLOR : Color.white;
    }

    /// <summary>
    /// image is the avatar name under UI/MenuAvatar; isUnlocked tells whether the player owns the
    /// fighter. A locked fighter is shown dark, on a grey background.
    /// </summary>
    public void ShowData(string image, bool isUnlocked)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", image));
        IMG_AVATAR.color = isUnlocked ? Color.white : LOCKED_COLOR;
        IMG_BG.material = isUnlocked ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
        // Both states take taps: a locked fighter's tap offers the shop.
        BTN_CHOOSE.interactable = true;
    }
}
