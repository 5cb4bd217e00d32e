// Stand-in for the grayscale camera image effect: a component with nothing to render.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
