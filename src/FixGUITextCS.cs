/*
 * Exposes the most recently started component statically and reshapes strings through
 * ArabicFixer.Fix.
 */
using UnityEngine;
using ArabicSupport;

public class FixGUITextCS : MonoBehaviour
{
    public string text;
    public static FixGUITextCS instance;
    public bool tashkeel = true;
    public bool hinduNumbers = true;

    void Start()
    {
        // Each Start overwrites this, so the last component to start is the shared one.
        instance = this;
    }

    public string ArreglaArabe(string texto)
    {
        return ArabicFixer.Fix(texto, tashkeel, hinduNumbers);
    }
}
