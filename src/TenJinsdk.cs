using UnityEngine;

/// <summary>
/// Host object of the Tenjin attribution SDK, made once by Init and kept across scenes. The SDK
/// connects on its own start; stubs/ holds no Tenjin stand-in yet, so there is nothing to hand on to.
/// </summary>
public class TenJinsdk : MonoBehaviour
{
}
