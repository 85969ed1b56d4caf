/*
 * Shows RunTimeData.Money in this object's UILabel. Start writes it once, and after that the label
 * is rewritten only when the value changes.
 */
using UnityEngine;

public class NMMCoinLabel : MonoBehaviour
{
    private uint money = 0;

    void Start()
    {
        UpdateCoin();   
    }
 
    void Update()
    {
        if (money != RunTimeData.Money)
        {
            UpdateCoin();
        }
    }

    void UpdateCoin()
    {
        money = RunTimeData.Money;
        this.GetComponent<UILabel>().text = money.ToString();
    }
}
