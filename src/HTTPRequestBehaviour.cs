using UnityEngine;

/// <summary>
/// The component that HTTPRequest adds to its temporary GameObject to run its coroutine; Unity
/// cannot add the MonoBehaviour base class itself.
/// </summary>
public class HTTPRequestBehaviour : MonoBehaviour {
}
