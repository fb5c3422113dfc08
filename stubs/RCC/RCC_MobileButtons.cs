// Stand-in for Realistic Car Controller (RCC_MobileButtons): the cars the touch buttons drive, kept.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour
{
    /// <summary>One slot by default, as the game's scene has it (RaceCars sets element 0).</summary>
    public RCC_CarControllerV3[] carControllers = new RCC_CarControllerV3[1];
}
