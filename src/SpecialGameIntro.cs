/*
 * Shows the intro panel for a special match rule. Set stores the continuation callback and turns
 * on the matching logo, title and description. For NONE it runs the callback and destroys the
 * panel at once. Done waits timeToShow seconds and then plays the Animator's fullOut state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialGameIntro : MonoBehaviour
{

    public Image background;
    public GameObject fastTitulo;
    public GameObject blockTitulo;
    public GameObject bonusTitulo;
    public GameObject fastLogo;
    public GameObject blockLogo;
    public GameObject bonusLogo;
    public Text descripcion;

    private Action callback;

    private const int timeToShow = 3;

    public void Set(SpecialRule rule, Action cb)
    {
        // The callback is stored before the NONE check because CloseAndContinue invokes it
        // immediately.
        callback = cb;

        if (rule == SpecialRule.NONE)
        {
            CloseAndContinue();
            return;
        }

        // Any other rule value switches nothing on and leaves the panel showing.
        switch (rule)
        {
            case SpecialRule.FAST_MATCH:
                fastLogo.SetActive(true);
                fastTitulo.SetActive(true);
                // The "$$$" placeholder in the localized text is replaced with the configured
                // fast-match turn time.
                descripcion.text = I18NDictionary.Get("special_rules_fast_info").Replace("$$$", Config.specialMatchConfig.fastMatchTurnTime.ToString());
                break;
            case SpecialRule.BLOCK_MATCH:
                blockLogo.SetActive(true);
                blockTitulo.SetActive(true);
                descripcion.text = I18NDictionary.Get("special_rules_block_info");
                break;
            case SpecialRule.BONUS_MATCH:
                bonusLogo.SetActive(true);
                bonusTitulo.SetActive(true);
                descripcion.text = I18NDictionary.Get("special_rules_bonus_info");
                break;
        }

    }

    public void Done()
    {
        // OnClose is called by name through Invoke, so renaming it would silently stop the close.
        Invoke("OnClose", timeToShow);
    }

    private void OnClose()
    {
        GetComponent<Animator>().Play("fullOut");
    }

    private void CloseAndContinue()
    {
        callback();
        Destroy(gameObject);
    }

}
