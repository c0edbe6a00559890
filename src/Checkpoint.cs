/*
 * Whenever another collider enters this checkpoint's trigger, it reports its own transform to
 * CpController, and CpController decides whether it counts.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public CpController cpController;

    void OnTriggerEnter(Collider other)
    {
        cpController.CheckpointPassed(transform);
    }
}
