// Stand-in for Quick Outline (Outline): the highlight component; enabling it is the highlight.
using UnityEngine;

public class Outline : MonoBehaviour
{
}
