/// <summary>
/// Ads and event counting through RiseSdk. Reward videos carry the reward id, which IvySdk routes
/// back to the panel that asked: 1-4 menu, 5 secondary slot, 6-8 weapon list, 9-11 HUD.
/// </summary>
public class ADControl
{
    private static ADControl instance;
    public static ADControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ADControl();
            }
            return instance;
        }
    }

    public void InitAd()
    {
        RiseSdk.Instance.ShowBanner();
        IvySdk.Instance.InitCanShowBanner();
    }

    public bool HasRewardAd(int type)
    {
        return RiseSdk.Instance.HasRewardAd();
    }

    public void ShowVideoAd(int type)
    {
        RiseSdk.Instance.ShowRewardAd(type);
    }

    //全屏广告
    public void ShowFullAd()
    {
        RiseSdk.Instance.ShowFullAd();
    }

    public void CountEvent(string name)
    {
        RiseSdk.Instance.TrackEvent(name, name, name, 1);
    }
}
