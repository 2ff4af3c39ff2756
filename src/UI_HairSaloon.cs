/*
 * Lets the player cycle through the hair style table and set an RGB colour with three sliders,
 * previewing every change on the main player at once. Init_HairSaloon loads the player's current
 * style and colour into curIdx and the sliders. RefreshHair then redraws the name, the lock marker
 * and the preview, and the arrows and the sliders all end in RefreshHair. Confirm charges the
 * price, applies the hair for real and stores it in the world data. Close puts back the player's
 * stored hair, so an unconfirmed preview is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hair salon screen (opened by ActiveObject_HairStyle): a style from StaticData_HairStyleLib and a
/// 0..255 colour, previewed on the player; a style the table leaves locked needs the hair purchase
/// (product 104101), and a change costs hairPrice soul.
/// </summary>
public class UI_HairSaloon : MonoBehaviour
{
    public const int PRODUCTID_UNLOCKHAIR = 104101;

    public Text hairNameText;
    public Text priceText;
    public Slider colorSlider_R;
    public Slider colorSlider_G;
    public Slider colorSlider_B;
    public GameObject lockGO;
    public GameObject confirmBTNGO;
    /// <summary>
    /// Soul cost of one confirmed change; the price text shows it, and Confirm both checks and
    /// deducts it.
    /// </summary>
    public int hairPrice = 100;

    /// <summary>
    /// Index into hairStyleList, kept in 0..Length-1 by Init and the wrapping arrows, since curHair
    /// indexes the list directly.
    /// </summary>
    public int curIdx;

    void Awake()
    {
        // The sliders take whole 0..255 steps, and any change re-previews the hair; Init uses
        // SetValueWithoutNotify so its three loads don't each trigger a preview before curIdx is
        // set.
        Slider[] sliders = { colorSlider_R, colorSlider_G, colorSlider_B };
        for (int i = 0; i < sliders.Length; i++)
        {
            sliders[i].minValue = 0;
            sliders[i].maxValue = 255;
            sliders[i].wholeNumbers = true;
            sliders[i].onValueChanged.AddListener(v => RefreshHair());
        }
    }

    public void Init_HairSaloon()
    {
        CombatRole_Player player = CombatFieldInfo.instance.mainPlayer;
        StaticData_HairStyleItem[] list = StaticDataManager.hairStyleLib.hairStyleList;
        // FindIndex gives -1 when the player's hairId is not in the table, and Max turns that into
        // the first style.
        curIdx = Mathf.Max(0, System.Array.FindIndex(list, x => x.hairStyleId == player.hairId));
        // The player's colour is stored as 0..1 floats; for example r 0.5 gives 127.5, which
        // rounds to 128 on the slider.
        colorSlider_R.SetValueWithoutNotify(Mathf.RoundToInt(player.hairColor.r * 255));
        colorSlider_G.SetValueWithoutNotify(Mathf.RoundToInt(player.hairColor.g * 255));
        colorSlider_B.SetValueWithoutNotify(Mathf.RoundToInt(player.hairColor.b * 255));
        priceText.text = hairPrice.ToString();
        RefreshHair();
    }

    StaticData_HairStyleItem curHair
    {
        get { return StaticDataManager.hairStyleLib.hairStyleList[curIdx]; }
    }

    Color curColor
    {
        // Turns slider steps back into 0..1; for example 128 gives about 0.502.
        get { return new Color(colorSlider_R.value / 255f, colorSlider_G.value / 255f, colorSlider_B.value / 255f); }
    }

    bool isLocked
    {
        // A style can be used when the table marks it unlocked, or for every style once the world
        // data's hair unlock flag is set.
        get { return !curHair.isUnlock && !RuntimeDataManager.worldData.isHairUnlocked; }
    }

    void RefreshHair()
    {
        hairNameText.text = curHair.hairStyleName;
        // The lock marker and the confirm button are never shown together, so a locked style can
        // only be previewed.
        lockGO.SetActive(isLocked);
        confirmBTNGO.SetActive(!isLocked);
        // Preview only: Confirm is the step that calls SetPlayerHair and saves, and Close
        // reapplies player.hairId and hairColor.
        CombatFieldInfo.instance.mainPlayer.SetHairStyleById(curHair.hairStyleId, curColor);
    }

    public void BTNCallback_NextHair()
    {
        // Wraps forward; with 5 styles, index 4 goes to 0.
        curIdx = (curIdx + 1) % StaticDataManager.hairStyleLib.hairStyleList.Length;
        RefreshHair();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void BTNCallback_PrevHair()
    {
        int count = StaticDataManager.hairStyleLib.hairStyleList.Length;
        // Adding count before the modulo keeps the result non-negative; with 5 styles, 0 becomes
        // (0+5-1)%5 = 4.
        curIdx = (curIdx + count - 1) % count;
        RefreshHair();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void BTNCallback_Confirm()
    {
        CombatRole_Player player = CombatFieldInfo.instance.mainPlayer;
        // A locked style is refused without a sound, and its confirm button is hidden anyway.
        if (isLocked)
        {
            return;
        }
        if (player.soul < hairPrice)
        {
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
            UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(player, StaticDataManager.languageLib.GetLanaguage("uiText_System_NotEnoughSoul"), 500, 2f);
            return;
        }
        // The new total comes from the soul before the RPC; for example 350 soul at price 100
        // stores 250.
        int newSoul = player.soul - hairPrice;
        // PhotonTargets.All sends the adjustment to every client, this one included, while
        // SetCurSoul stores the total in the world data.
        player.photonView.photonView.RPC("AdjustSoulNetwork", PhotonTargets.All, new object[] { -hairPrice });
        RuntimeDataManager.worldData.SetCurSoul(newSoul, true);
        TalkingDataUtils.SendData_CostSoul("hair", hairPrice, 1);

        player.SetPlayerHair(curHair.hairStyleId, curColor);
        RuntimeDataManager.worldData.isStaticHair = true;
        // The world data keeps the style and the raw 0..255 slider values, and then the user data
        // is written.
        RuntimeDataManager.worldData.ChangeHair(curHair.hairStyleId, (int)colorSlider_R.value, (int)colorSlider_G.value, (int)colorSlider_B.value);
        RuntimeDataManager.UpdateUserData(false, true);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");
    }

    public void BTNCallback_BuyHair()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        UIManager.instance.PurchaseItem(StaticDataManager.storeProductLib.GetStoreProductById(PRODUCTID_UNLOCKHAIR));
    }

    /// <summary>
    /// Only redraws, so the lock marker and confirm button switch over once the unlock flag has
    /// been set.
    /// </summary>
    public void OnBuyHairSuccess()
    {
        RefreshHair();
    }

    public void BTNCallback_Close()
    {
        CombatRole_Player player = CombatFieldInfo.instance.mainPlayer;
        // Reapplies the player's stored hair, undoing any unconfirmed preview.
        player.SetHairStyleById(player.hairId, player.hairColor);
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }
}
