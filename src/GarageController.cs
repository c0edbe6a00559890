/*
 * Runs the garage scene. It shows one car at a time from cars, lets the player browse, buy and
 * select, and keeps the tuning controller pointed at the car on show. curCarIndex is the car being
 * viewed and selCarIndex the chosen one; the choice is saved as SelectedCarIndex, which
 * GameController.LoadCar reads. Purchases are stored as Car<index>Open flags and paid through
 * PlayerMoney. Every change of view goes through ShowCar, so the lock, price and select controls
 * in GarageGUIController stay in step.
 */
using UnityEngine;
public class GarageController : MonoBehaviour
{
    public GameObject[] cars;
    public TuningController2 tuningCtrl2;

    private int curCarIndex;
    private int selCarIndex;
    private GarageGUIController guiController;
    private PlayerMoney money;
    private string menuSceneName = "menu2";
    public int freeCoinsReward = 1000; 

    void Start() 
    {
        guiController = GetComponent<GarageGUIController>();
        money = GetComponent<PlayerMoney>();
        if (PlayerPrefs.HasKey("SelectedCarIndex"))
        {
            selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
        }
        curCarIndex = selCarIndex;        
        ShowCar(curCarIndex); 
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Tuning is saved before leaving by either Escape or the exit button.
            tuningCtrl2.SaveConfig();
            Application.LoadLevel(menuSceneName);
        }
    }

    public void OnBtnExit()
    {
        tuningCtrl2.SaveConfig();
        Application.LoadLevel(menuSceneName);
    }

    public void OnBtnNext()
    {
        curCarIndex++;
        // Wraps forward: with 3 cars, index 2 goes to 3 and becomes 0.
        if (curCarIndex == cars.Length)
        {
            curCarIndex = 0;
        }
        ShowCar(curCarIndex);
    }

    public void OnBtnPrev()
    {
        curCarIndex--;
        // Wraps backward: index 0 goes to -1 and becomes the last car.
        if (curCarIndex == -1)
        {
            curCarIndex = cars.Length - 1;
        }
        ShowCar(curCarIndex);
    }

    public void OnBtnBuy()
    {
        int curMoney = money.GetMoney();
        int carPrice = cars[curCarIndex].GetComponent<CarLocked>().carPrice;
        // Only opens a dialog; the money changes later, in PlayerBuyCar.
        if (curMoney >= carPrice)
        {
            guiController.ShowDialogBuying();
        }
        else
        {
            guiController.ShowDialogNoMoney();
        }
    }

    public void FreeCoinsReward()
    {
       // Paid without the coin sound.
       money.AddMoney(freeCoinsReward, false); 
    }

    public void OnBtnFreeCoins()
    {
        guiController.ShowDialogFreeCoins();
    }

    public void OnBtnShowRewardedVideo()
    {
        if (!AdsManager.Instance.ShowAdsReward())
        {
            // Opens when ShowAdsReward returns false.
            guiController.ShowDialogNoVideo();
        }
    }

    public void OnBtnSelect()
    {
        selCarIndex = curCarIndex;
        // Saved at once so the race scene's LoadCar picks this car.
        PlayerPrefs.SetInt("SelectedCarIndex", selCarIndex);
        ShowCar(curCarIndex);
    }

   private void ShowCar(int index)
    {
        foreach (GameObject car in cars)
        {
            car.SetActive(false);
        }
        cars[index].SetActive(true);
        // CheckCarLock reads curCarIndex rather than index, so callers pass curCarIndex.
        CheckCarLock();
        tuningCtrl2.SetCurrentCar(cars[index].transform);
    }

    private void CheckCarLock()
    {               
        CarLocked carLocked = cars[curCarIndex].GetComponent<CarLocked>();
        // Saved purchases are consulted only for cars whose component starts locked. For car 2 the
        // key is Car2Open: no key or 0 keeps it locked, 1 unlocks it, and any other value leaves
        // the flag as it was.
        if (carLocked.carLocked)
        {
            int isCarOpen = 0;
            if (PlayerPrefs.HasKey("Car" + curCarIndex + "Open"))
            {
                isCarOpen = PlayerPrefs.GetInt("Car" + curCarIndex + "Open");   
            }
            if (isCarOpen == 0)
            {
                carLocked.carLocked = true;
            } 
            else if (isCarOpen == 1)             
            {
                carLocked.carLocked = false;
            }

        }
        if (carLocked.carLocked)
        {
            guiController.CarLocked(true);
            guiController.SetPrice(carLocked.carPrice);
        }
        else
        {
            guiController.CarLocked(false);
            CheckCarSelect();
        }
    }

    private void CheckCarSelect()
    {
        if (curCarIndex == selCarIndex)
        {
            guiController.CarSelected(true);
        }
        else
        {
            guiController.CarSelected(false);
        }
    }

    public void PlayerBuyCar()
    {
        int price = cars[curCarIndex].GetComponent<CarLocked>().carPrice;        
        // Spends by adding the negated price; affordability was checked earlier in OnBtnBuy.
        money.AddMoney(-price, false);
        PlayerPrefs.SetInt("Car" + curCarIndex + "Open", 1);               
        cars[curCarIndex].GetComponent<CarLocked>().carLocked = false;
        ShowCar(curCarIndex);
    }

    public Transform GetCarTransform()
    {
        return cars[curCarIndex].transform;
    }
}
