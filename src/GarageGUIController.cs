/*
 * Holds the garage scene's buttons, labels and dialogs and toggles them when GarageController
 * asks. It also shows the money text for PlayerMoney, with a one-second colour flash on each
 * change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GarageGUIController : MonoBehaviour
{
    public GameObject selectBtn;
    public GameObject selectLbl;
    public GameObject priceLbl;
    public GameObject buyBtn;
    public GameObject lockIcon;
    public GameObject dialogBuying;
    public GameObject dialogNoMoney;
    public GameObject dialogNoVideo;
    public GameObject dialogFreeCoins;
    public Text moneyTxt;

    private string prefacePrice = "price : ";
    private Color moneyColor;

    void Awake()
    {
        // Captured before any flash so ChangeColor can restore it.
        moneyColor = moneyTxt.color;
    }

    public void CarLocked(bool locked)
    {
        // A locked car shows price, buy button and lock icon, and an unlocked one shows Select.
        // The selected label is always hidden here, and only CarSelected turns it back on.
        selectBtn.SetActive(!locked);
        selectLbl.SetActive(false);
        priceLbl.SetActive(locked);
        buyBtn.SetActive(locked);
        lockIcon.SetActive(locked);
        
    }

    public void SetPrice(int price)
    {
        // Reads "price : 500" for a price of 500.
        priceLbl.GetComponent<Text>().text = prefacePrice + price;
    }

    public void CarSelected(bool selected)
    {
        // The select button and the selected label are shown one at a time.
        selectBtn.SetActive(!selected);
        selectLbl.SetActive(selected);
    }

    public void ShowDialogBuying()
    {
        dialogBuying.SetActive(true);
    }

    public void ShowDialogNoMoney()
    {
        dialogNoMoney.SetActive(true);
    }

    public void ShowDialogNoVideo()
    {
        dialogNoVideo.SetActive(true);
    }

    public void ShowDialogFreeCoins()
    {
        dialogFreeCoins.SetActive(true); 
    }

    public void ShowMoney(string message)
    {
        moneyTxt.text = message;
    }

    public void ShowMoney(string message, Color clr)
    {
        moneyTxt.text = message;
        StartCoroutine("ChangeColor", clr);
    }

    /// <summary>
    /// Puts the text's own colour back after 1 s.
    /// </summary>
    IEnumerator ChangeColor(Color clr)
    {
        moneyTxt.color = clr;
        yield return new WaitForSeconds(1);
        moneyTxt.color = moneyColor;
    }
}
