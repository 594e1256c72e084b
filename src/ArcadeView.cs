/*
 * Runs the arcade select screen, where the player picks a fighter and a battle map before a match.
 * Setup shows the zeni count and builds one list item per fighter record on its first call only.
 * On every call it rewires each item's button: unlocked fighters get selected, and locked ones
 * open a dialog that offers the shop. WalkedIn resets the map and reselects the last saved hero
 * through ChooseFighter, which indexes listCharacterItem, so Setup must have run first. The fight
 * handlers pass choosedHero to GameManager, then start play in training mode or show a dialog
 * otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections.Generic;

public class ArcadeView : View
{
    public Text LBL_ZENIE;

    public Transform fighterListContent;
    public GameObject characterItem;
    /// <summary>
    /// Item i matches fighter record i, and ChooseFighter relies on that to highlight by record
    /// index.
    /// </summary>
    List<CharacterItem> listCharacterItem;

    /// <summary>
    /// Starts at 0, so the first ChooseFighter call clears item 0's highlight before setting the
    /// new one.
    /// </summary>
    int choosedHero = 0;
    /// <summary>
    /// Index into the battle map records, copied into GameManager.map whenever it changes.
    /// </summary>
    int choosedStage = 0;
    public SkeletonGraphic charImage;
    public Text stageName;

    private void InitButtonCharacter()
    {
        listCharacterItem = new List<CharacterItem>();

        var records = global::ConfigDataManager.configFighter.records;
        for (int n = records.Count, i = 0; i < n; i++)
        {

            var item = Instantiate(characterItem);
            item.transform.SetParent(fighterListContent);
            item.transform.localScale = Vector3.one;
            // Coming-soon fighters get a hidden item, so item i stays record i.
            if (ConfigDataManager.configFighter.records[i].price_type == CurrencyType.COMMING_SOON) item.SetActive(false);

            listCharacterItem.Add(item.GetComponent<CharacterItem>());
        }
    }

    private void SetupCharacterItem()
    {
        var records = ConfigDataManager.configFighter.records;
        for (int i = 0; i < listCharacterItem.Count; i++)
        {
            // Each closure gets its own copy, because the for-loop variable i is shared across
            // iterations and would be read after the loop ends.
            int fighterIndex = i;
            var item = listCharacterItem[i];
            // Clearing first stops repeated Setup calls from stacking handlers on the same button.
            item.BTN_CHOOSE.onClick.RemoveAllListeners();
            item.SetChoosed(false);

            // This branch runs only if the list holds more items than there are records, for
            // example if the records shrank after the first build. Such items are blacked out and
            // cannot be clicked.
            if (ConfigDataManager.configFighter.records.Count <= i)
            {
                item.IMG_AVATAR.color = Color.black;
                item.IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
                item.BTN_CHOOSE.interactable = false;
            }
            else
            {
                // The unlock state is looked up by record name on every Setup, so unlocks made
                // elsewhere show up the next time the view is set up.
                if (SingletonMono<DataManager>.I.IsUnlockCharacter(records[i].name))
                {
                    item.ShowData(records[i].image, true);
                    item.BTN_CHOOSE.onClick.AddListener(() =>
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        ChooseFighter(fighterIndex);
                    }
                    );
                }
                else
                {
                    item.ShowData(records[i].image, false);
                    item.BTN_CHOOSE.onClick.AddListener(() =>
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
                        param.option = "Shop";
                        // The shop switch runs inside the loading transition, as it does in
                        // OnBack.
                        param.OnOptionButton = () =>
                        {
                            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
                            {
                                ViewManager.SwitchView(ViewIndex.ShopView);
                            });
                        };
                        param.msg = "This warrior hasn't unlocked!!";
                        DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
                    });
                }
            }
        }


    }
    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
        // Items are built only once, and later calls reuse them.
        if (listCharacterItem == null)
            InitButtonCharacter();

        SetupCharacterItem();
    }

    public override void WalkedIn()
    {

        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        // Entering always resets the selected map, its pick and its label to the first stage.
        choosedStage = 0;
        SingletonMono<GameManager>.I.map = 0;
        stageName.text = ConfigDataManager.configBattleMap.records[0].name;
        // The saved index must be valid for both records and listCharacterItem, or the indexing in
        // ChooseFighter throws.
        ChooseFighter(SingletonMono<DataManager>.I.saveData.lastHeroChoose);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    public void OnFight()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.player = choosedHero;
        if (SingletonMono<GameManager>.I.gameMode == GameMode.TRANING)
        {
            SingletonMono<GameManager>.I.OnPlay();
        }
        else
        {
            DialogManager.Show(DialogIndex.BoosterDialog);
        }
    }

    public void OnChangeStage()
    {
        // The stage index wraps around. With 3 maps, 2 goes to 3, which is reset to 0.
        choosedStage++;
        if (choosedStage >= ConfigDataManager.configBattleMap.records.Count)
        {
            choosedStage = 0;
        }
        SingletonMono<GameManager>.I.map = choosedStage;
        var item = ConfigDataManager.configBattleMap.records[choosedStage];
        stageName.text = item.name;
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void NextStage()
    {
        OnChangeStage();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(()=>{
            ViewManager.SwitchView(ViewIndex.SelectModeView);
        });
    }

    public void ReturnToModeSelect()
    {
        OnBack();
    }

    /// <summary>
    /// Shows the ARCADE 2D UI, then returns the base gate result.
    /// </summary>
    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);

        return base.PreWalkIn();
    }

    /// <summary>
    /// Same as OnFight, except that outside training it shows PlayDialog instead of BoosterDialog.
    /// </summary>
    public void OnFightAlternate()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.player = choosedHero;
        if (SingletonMono<GameManager>.I.gameMode == GameMode.TRANING)
        {
            SingletonMono<GameManager>.I.OnPlay();
        }
        else
        {
            DialogManager.Show(DialogIndex.PlayDialog);
        }
    }

    private void ChooseFighter(int fighterIndex)
    {
        var fighterRecord = ConfigDataManager.configFighter.records[fighterIndex];
        charImage.Skeleton.SetSkin(fighterRecord.skin_name);
        charImage.Skeleton.SetSlotsToSetupPose();
        // Clear comes before set, so picking the current hero again leaves it highlighted.
        this.listCharacterItem[choosedHero].SetChoosed(false);
        this.listCharacterItem[fighterIndex].SetChoosed(true);

        choosedHero = fighterIndex;
        // Stored so the next WalkedIn reselects this hero.
        SingletonMono<DataManager>.I.saveData.lastHeroChoose = fighterIndex;
    }
}
