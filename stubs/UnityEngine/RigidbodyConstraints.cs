// Stand-in for UnityEngine's RigidbodyConstraints (engine not available here).
using System;

namespace UnityEngine
{
	// Unity's bit values: position X/Y/Z are 2/4/8, rotation X/Y/Z are 16/32/64.
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }
}
