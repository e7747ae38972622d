/*
 * Holds an axis name in a public field; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class InputAxisScrollbar : MonoBehaviour
    {
        public string axis;

		private void Start ()
		{
		}
    }
}
