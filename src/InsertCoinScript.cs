using UnityEngine;
using System.Xml.Serialization;

public class InsertCoinScript : MonoBehaviour {
    public float coinChargedAmount;
    
	// Use this for initialization
	protected virtual void Start () {
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	}
    
    /// <summary>
    /// Charges the set amount and plays the purchase sound; subclasses may override to add effects.
    /// </summary>
    public virtual void InsertCoinAction()
    {
        GameModel.instance.SpendCoins(coinChargedAmount);
        GHTool.PlaySound(Sound.soundPurchase);
    }
}
