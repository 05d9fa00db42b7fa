/*
 * Set to run in edit mode; its Update has no body.
 */
using UnityEngine;

namespace ValriTec
{
    [ExecuteInEditMode]
    public class GridSnap : MonoBehaviour
    {
        private void Update()
        {
        }
    }
}
