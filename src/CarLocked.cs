using UnityEngine;

/// <summary>
/// On each garage car: GarageController reads whether it is locked and what it costs.
/// </summary>
public class CarLocked : MonoBehaviour
{
    public bool carLocked;
    public int carPrice;
}
