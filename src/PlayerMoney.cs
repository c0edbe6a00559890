/*
 * Keeps the player's money in PlayerPrefs under money, together with a check string from
 * Utilities.Md5Sum, and shows the amount on whichever GUI controller shares its object. LoadMoney
 * runs at Start and zeroes a balance whose check string does not match. Every AddMoney saves both
 * values and updates the display with a flash.
 */
using UnityEngine;

public class PlayerMoney : MonoBehaviour
{
    public string preface;
    public bool withSound;   

    private int money;
    private GUIController guiCtrl;
    private GarageGUIController garageGuiCtrl;

    private string clickSound = "coin_bay";
     
    void Awake()
    { 
        guiCtrl = GetComponent<GUIController>();
        garageGuiCtrl = GetComponent<GarageGUIController>();
    }

    void Start()
    {
        if (withSound)
        {
            gameObject.AddComponent<AudioSource>();
            // Loaded by name from a Resources folder; played only when AddMoney is asked for
            // sound.
            GetComponent<AudioSource>().clip = Resources.Load(clickSound) as AudioClip;
            GetComponent<AudioSource>().playOnAwake = false;
        }
        
        LoadMoney(); 
    }

    private void LoadMoney()
    {
        string savedMoneyVerify = null;
		string curMoneyVerify = null;
        string moneyVerifyField = Utilities.moneyVerifyField;
        if (PlayerPrefs.HasKey("money"))
        {
            money = PlayerPrefs.GetInt("money");
            // With no saved balance, curMoneyVerify stays null, so the check below is skipped and
            // money starts at 0.
            curMoneyVerify = Utilities.Md5Sum(money.ToString());
        }
        if (PlayerPrefs.HasKey(moneyVerifyField))
        {
            savedMoneyVerify = PlayerPrefs.GetString(moneyVerifyField);
        }
		// A stored amount whose check string differs from the saved one, or has none saved, is
		// reset to 0 and saved again.
		if (curMoneyVerify != null && !curMoneyVerify.Equals(savedMoneyVerify))
        {
            money = 0;
            SaveMoney();
        }

        // The race GUI takes precedence over the garage GUI when both are present; AddMoney
        // updates both.
        if (guiCtrl)
        {
            guiCtrl.ShowMoney(preface + money);
        }
        else if(garageGuiCtrl)
        {
            garageGuiCtrl.ShowMoney(preface + money);
        }

    }

    public int GetMoney()
    {
        return money;
    }

    public void AddMoney(int _money, bool sound)
    {
        money += _money;
        SaveMoney();
        if (guiCtrl)
        {
            // Flashes half-transparent red for 1 s on every change, earning or spending.
            guiCtrl.ShowMoney(preface + money, new Color(1, 0, 0, 0.5f)); 
        }
        if (garageGuiCtrl)
        {
            garageGuiCtrl.ShowMoney(preface + money, new Color(1, 0, 0, 0.5f)); 
        }

        if (withSound && sound)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    private void SaveMoney()
    {
        PlayerPrefs.SetInt("money", money);
        // Saved with the amount so LoadMoney can match the two.
        PlayerPrefs.SetString(Utilities.moneyVerifyField, Utilities.Md5Sum(money.ToString()));
    }
}
