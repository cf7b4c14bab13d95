using UnityEngine;
using DG.Tweening;

/// <summary>
/// A headshot coin (props/CoinNoRigidbody): it flies from the headshot banner to the coin counter
/// and is credited there.
/// </summary>
public class CoinPrefabControl : MonoBehaviour
{
    private int num;

    public void Init(int num, Vector3 pos)
    {
        this.num = num;
        transform.SetParent(HUD.instance.transform);
        transform.position = pos;
    }

    public void StartMove()
    {
        Vector3 coinPos = GameObject.Find("Canvas").transform.Find("CoinAndDiamondGroup/CoinGroup/ImgIcon").position;
        transform.DOMove(coinPos, 0.5f).OnComplete(() =>
        {
            HUD.instance.RefreshDropGoods(num, "HeadKillCoin");
            Destroy(gameObject);
        });
    }
}
