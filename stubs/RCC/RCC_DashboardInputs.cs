// Stand-in for Realistic Car Controller (RCC_DashboardInputs): the dashboard's car, kept.
using UnityEngine;

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 carController;
}
