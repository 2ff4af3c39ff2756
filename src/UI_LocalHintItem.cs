/*
 * Shows one map hint icon, picking the sprite for the given hint type and sizing the image to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LocalHintItem : MonoBehaviour {


    public enum ENUM_LocalHintType
    {
        E_Exit,         // 出口
        E_Treasure,     // 宝箱
        E_Chest,        // 旧宝箱
    }


    // 各种图标
    public Sprite exitIcon = null;
    public Sprite treasureIcon = null;
    public Sprite chestIcon = null;

    // 当前图标
    public Image hintIcon = null;

    
    public void UpdateIcon(ENUM_LocalHintType type)
    {
        switch (type)
        {
            case ENUM_LocalHintType.E_Exit:
                {
                    hintIcon.sprite = exitIcon;
                    break;
                }
            case ENUM_LocalHintType.E_Treasure:
                {
                    hintIcon.sprite = treasureIcon;
                    break;
                }
            case ENUM_LocalHintType.E_Chest:
                {
                    hintIcon.sprite = chestIcon;
                    break;
                }
        }

        // Sprites can differ in size, so the image is reset to the pixel size of the chosen
        // sprite.
        hintIcon.SetNativeSize();
    }
}
