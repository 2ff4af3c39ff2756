using UnityEngine;

public class SocialUserUtils_GooglePlay : MonoBehaviour
{
    public static void InitSocial_GooglePlay()
    {
    }
    
    /// <summary>
    /// The callback body is empty, so the outcome is not acted on here.
    /// </summary>
    public static void Authorize()
    {
        Social.localUser.Authenticate(
            (bool success) =>
            {
            });
    }
}
