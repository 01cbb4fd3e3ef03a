/*
 * The register screen: a new player picks a name and registers anonymously, or registers with
 * Facebook.
 */
using UnityEngine;
using UnityEngine.UI;

public class Register : MonoBehaviour
{
    public InputField nameField;

    public void RegisterAnonymous()
    {
        UIOverlayManager.CreateTimedSpinner(0f);
        Services.instance.registerNewUser(nameField.text, I18NDictionary.GetISOLanguage(), string.Empty, string.Empty, string.Empty);
    }

    public void RegisterFacebook()
    {
        FacebookFacade.instance.DoLogin(true);
    }
}
