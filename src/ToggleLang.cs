/*
 * Tags a language toggle; ToString gives "ko" or "en".
 */
using UnityEngine;

public class ToggleLang : MonoBehaviour {

    public enum Language {
        ko,
        en
    }

    public Language lang;

    public override string ToString() {
        // Array order must match the enum order.
        string[] langs = {"ko", "en"};
        return langs[(int)lang];
    }
}
