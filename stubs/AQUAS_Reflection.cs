// Stand-in for the water package's reflection component: the game only switches it on and off through enabled.
using UnityEngine;

public class AQUAS_Reflection : MonoBehaviour
{
}
