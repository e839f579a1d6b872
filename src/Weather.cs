/*
 * Base weather holding fog, intensity and color settings. Apply and Cancel do nothing here;
 * subclasses such as Storm override them.
 */
using UnityEngine;

namespace Game3
{
    public class Weather : MonoBehaviour
    {
        public WeatherType type;

        public float fogStartDistance;
        public float intencityCoeff;

        public Color bgDayColor;
        public Color cloudColor;

        public virtual void Apply()
        {

        }

        public virtual void Cancel()
        {

        }
    }
}
