/*
 * Keeps this camera's rotation equal to the main camera's, and turns scene fog off only while this
 * camera renders, switching it back on afterwards.
 */
using UnityEngine;

namespace Game3
{
    public class Layer1Camera : MonoBehaviour
    {
        private Camera cam;

        void Start() {
            cam = Camera.main;
        }

        void LateUpdate() {
            transform.rotation = cam.transform.rotation;
        }

        void OnPreRender() {
            RenderSettings.fog = false;
        }

        void OnPostRender() { 
            RenderSettings.fog = true;
        }
    }
}
