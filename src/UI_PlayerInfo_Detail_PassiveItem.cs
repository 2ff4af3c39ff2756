/*
 * Shows one passive's name and description, as given by the caller, in two texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerInfo_Detail_PassiveItem : MonoBehaviour
{
    public Text nameText;
    public Text desText;

    public void UpdatePassiveItem(string passiveName, string passiveDes)
    {
        nameText.text = passiveName;
        desText.text = passiveDes;
    }
}
