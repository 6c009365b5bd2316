/*
 * Internal component holding a private Renderer array; its Start does nothing.
 */
using UnityEngine;

namespace Kursach {
    internal class LocationRender : MonoBehaviour {
        private Renderer[] allRen;

        public void Start() {
        }
    }
}
