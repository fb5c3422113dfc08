using UnityEngine;

/// <summary>
/// Race progress of one car: TotalPoints counts the checkpoints passed, CheckPoints is the index
/// of the next one in PositionManager.Checkpoints, and Laps is the lap being driven (1 on the
/// first lap). Passing the last checkpoint counts a lap.
/// </summary>
public class PositionHandler : MonoBehaviour
{
    public int TotalPoints;
    public int CheckPoints;
    public int Laps = 1;

    /// <summary>
    /// Public so RaceCars.ResetCars can put the car back to its first lap.
    /// </summary>
    public void Start()
    {
        TotalPoints = 0;
        CheckPoints = 0;
        Laps = 1;
    }

    void Update()
    {
        // Checkpoints are known once PositionManager.RaceStart has read the track.
        if (!PositionManager.Instance || PositionManager.Instance.Checkpoints == null || PositionManager.Instance.Checkpoints.Length == 0)
        {
            return;
        }
        CheckPoints next = PositionManager.Instance.Checkpoints[CheckPoints];
        if (Vector3.Distance(transform.position, next.transform.position) <= next.Radius)
        {
            TotalPoints++;
            CheckPoints++;
            if (CheckPoints >= PositionManager.Instance.Checkpoints.Length)
            {
                CheckPoints = 0;
                Laps++;
            }
        }
    }
}
