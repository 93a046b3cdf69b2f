// Stand-in for the Unity engine's UnityEngine.Events namespace, which three game files import; none of it is used.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
