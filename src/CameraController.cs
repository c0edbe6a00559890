using UnityEngine;

/// <summary>
/// Beside GameController, which sends it SetCar and ChangeCam.
/// </summary>
public class CameraController : MonoBehaviour
{
    public MouseOrbitImproved[] cameras;

    private int curCamera;

    void SetCar(GameObject car)
    {
        foreach (MouseOrbitImproved cam in cameras)
        {
            cam.target = car.transform;
        }
    }

    /// <summary>
    /// Shows the next camera and hides the others, wrapping round after the last one.
    /// </summary>
    void ChangeCam()
    {
        curCamera = (curCamera + 1) % cameras.Length;
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].gameObject.SetActive(i == curCamera);
        }
    }
}
