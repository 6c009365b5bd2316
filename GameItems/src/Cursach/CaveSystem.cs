/*
 * Holds a tag string and cave transform references, with no behaviour of its own.
 */
using UnityEngine;
namespace Cursach
{
    [ExecuteInEditMode]
    public class CaveSystem : MonoBehaviour
    {
        public string Tag = "CSystem";

        public Transform nearestCave;
        public Transform[] transformsToUpdate;
        Transform thisTransform;
    }
}
