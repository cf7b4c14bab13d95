using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win panel's double reward (after video 10): shows the level's coins and diamonds and
/// credits them once more.
/// </summary>
public class DoubleRewardControl : MonoBehaviour
{
    public void Show(int coins, int diamonds)
    {
        gameObject.SetActive(true);
        transform.Find("TextCoin").GetComponent<Text>().text = coins.ToString();
        transform.Find("TextDiamond").GetComponent<Text>().text = diamonds.ToString();
        CoinAndDiamondGroup.instance.RefreshCoinData(coins, "+", true);
        CoinAndDiamondGroup.instance.RefreshDiamondData(diamonds, "+", true);
    }
}
