// Stand-ins for the engine's standard image-effect scripts (DepthOfField34, MotionBlur): the game
// only finds them with GetComponent and switches them with enabled. There is no renderer here.
using UnityEngine;

public class DepthOfField34 : MonoBehaviour { }

public class MotionBlur : MonoBehaviour { }
