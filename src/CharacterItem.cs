using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fighter entry in ArcadeView's list.
/// </summary>
public class CharacterItem : MonoBehaviour
{
    public Button BTN_CHOOSE;
    public Image IMG_AVATAR;
    public Image IMG_BG;

    public void SetChoosed(bool isChoosed)
    {
    }

    /// <summary>
    /// image is the avatar name under UI/MenuAvatar; isUnlocked tells whether the player owns the
    /// fighter.
    /// </summary>
    public void ShowData(string image, bool isUnlocked)
    {
    }
}
