/*
 * Registers its own object as the tuning controller's current car when the scene starts.
 */
using UnityEngine;

public class InitCar : MonoBehaviour
{
    public TuningController2 tuningCtrl2;

    void Start()
    {
        tuningCtrl2.SetCurrentCar(transform);
    }
	
	
	void Update () {
	
	}
}
