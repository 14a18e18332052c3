// Stand-in for MobilePaint, the painting plug-in: a behaviour the hose switches on and off;
// nothing is painted.
using UnityEngine;

namespace unitycoder_MobilePaint {
	public class MobilePaint : MonoBehaviour { }
}
