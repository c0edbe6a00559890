using UnityEngine;

/// <summary>
/// A car's tuning is which of its parts, its direct children, are shown. It is saved per car and
/// part name, so the race car gets the tuning chosen in the garage.
/// </summary>
public class TuningController2 : MonoBehaviour
{
    private Transform currentCar;

    /// <summary>
    /// Puts back the tuning saved for the car.
    /// </summary>
    public void SetCurrentCar(Transform car)
    {
        currentCar = car;
        foreach (Transform part in car)
        {
            if (PlayerPrefs.HasKey(car.name + part.name))
            {
                part.gameObject.SetActive(PlayerPrefs.GetInt(car.name + part.name) == 1);
            }
        }
    }

    public void SaveConfig()
    {
        foreach (Transform part in currentCar)
        {
            PlayerPrefs.SetInt(currentCar.name + part.name, part.gameObject.activeSelf ? 1 : 0);
        }
    }
}
