// Replacement for the first-person controller of Unity's standard assets, with the members that
// src/ calls: the movement input and the view switch between first and third person.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public Vector2 m_Input;
        public MouseLook m_MouseLook = new MouseLook();
    }

    [System.Serializable]
    public class MouseLook
    {
        public static bool isFps = true;

        public void ChangeView()
        {
            isFps = !isFps;
        }
    }
}
