/*
 * Restart handler: shows the combat input panel again, hides this screen, then restarts the game.
 */
using UnityEngine;

public class UI_Failed : MonoBehaviour
{
    public void OnBTNCallback_Restart()
    {
        UIManager.instance.combatfieldPanel.inputPanel.gameObject.SetActive(true);
        gameObject.SetActive(false);
        GameStarter.instance.RestartGame(true);
    }
}
