/*
 * Sets up one shop entry. SetUnlocked swaps the unlock button and store link for an unlocked
 * marker, and SetPrice picks the currency icon, label text and button sprite. fighterIndex is
 * hidden from the Inspector, so code sets it.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ShopItem : MonoBehaviour
{
    #region Variable
    public Sprite NormalSprite;
    public Sprite AdsSprite;
    public Button BTN_UNLOCK;
    public SkeletonGraphic IMG_FIGHTER;
    public Text LBL_PRICE;
    public Image IMG_ZENIE;
    public Image IMG_DIAMOND;
    public GameObject OBJ_UNLOCKED;
    public GameObject OBJ_GOTOSTORE;
    public Text VIEWADS;
    [HideInInspector]
    public int fighterIndex;
    #endregion

    #region Public Methods
    public void SetUnlocked(bool isUnlocked)
    {
        // The unlock button and store link show exactly when the unlocked marker is hidden.
        BTN_UNLOCK.gameObject.SetActive(!isUnlocked);
        OBJ_UNLOCKED.SetActive(isUnlocked);
        OBJ_GOTOSTORE.SetActive(!isUnlocked);
    }

    /// <summary>
    /// The zeni icon shows only for ZENI and the diamond icon only for DIAMOND, so both ad types
    /// show neither icon.
    /// </summary>
    public void SetPrice(CurrencyType type, int amount, int currentAmong)
    {
        IMG_ZENIE.gameObject.SetActive(type == CurrencyType.ZENI);
        IMG_DIAMOND.gameObject.SetActive(type == CurrencyType.DIAMOND);
        if (type == CurrencyType.ADS)
        {
            
            // The price label is moved to x = 19 and hidden, and the ad text takes its place.
            Vector3 pos = LBL_PRICE.transform.localPosition;
            pos.x = 19f;
            LBL_PRICE.transform.localPosition = pos;
            LBL_PRICE.gameObject.SetActive(false);
            VIEWADS.gameObject.SetActive(true);
            VIEWADS.text = string.Format("View total {0} Ads\nto unlock", amount);
            BTN_UNLOCK.image.sprite = AdsSprite;
        }
        else if (type == CurrencyType.DIRECT_ADS)
        {
            Vector3 pos = LBL_PRICE.transform.localPosition;
            pos.x = 19f;
            LBL_PRICE.transform.localPosition = pos;
            LBL_PRICE.gameObject.SetActive(false);
            VIEWADS.gameObject.SetActive(true);
            // Shows progress, so currentAmong 2 and amount 5 give "View 2/5 Ads" above "to
            // unlock".
            VIEWADS.text = string.Format("View {0}/{1} Ads\nto unlock", currentAmong, amount);
            BTN_UNLOCK.image.sprite = AdsSprite;
        }
        else
        {
            // Any other currency shows the amount as "x" plus the number, with the normal sprite.
            LBL_PRICE.gameObject.SetActive(true);
            VIEWADS.gameObject.SetActive(false);
            LBL_PRICE.text = string.Format("x{0}", amount);
            BTN_UNLOCK.image.sprite = NormalSprite;
        }
    }
    #endregion
}
