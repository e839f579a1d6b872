/*
 * Declares the enumLang choices, English and Russian, inside Game3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game3 {
    public enum enumLang {English, Russian}
}
