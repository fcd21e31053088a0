/*
 * Switches localization to simplified Chinese and sets the Chinese font as the default UI font's
 * replacement, so every label built on the default font draws with it.
 */
using UnityEngine;

namespace Calnevan.HitTower.Engine
{
    public class LanguageManager
    {
        public static void SetGameLanguage()
        {
            Localization.language = "ChineseSimplified";

            const string originalFontPath = "Prefab/DefaultFont";
            const string targetFontPath = "Prefab/ChineseSimplifiedFont";

            ((GameObject) Resources.Load(originalFontPath)).GetComponent<UIFont>().replacement = ((GameObject)Resources.Load(targetFontPath)).GetComponent<UIFont>();
        }
    }
}
