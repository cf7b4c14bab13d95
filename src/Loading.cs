/*
 * Splash screen: sets up the data singletons and the ad wrapper, and swaps in a Chinese logo when
 * LanguageSelect is 0. It then loads MainScene in the background and shows it once the splash
 * fades.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
public class Loading : MonoBehaviour
{
    private bool isHaiWaiVer;
    void Start()
    {
        // Quality level index 2, with expensive changes applied immediately.
        QualitySettings.SetQualityLevel(2, true);
        this.isHaiWaiVer = false;

        // GameDataManager goes first because the logo check below reads LanguageSelect from it.
        GameDataManager.Instance.Init();
        WeaponManager.Instance.Init();
        SceneInfoManager.Instance.init();
        LanguageManager.Instance.Init();
        IvySdk.Instance.Init();
        IvySdk.Instance.GetBannerHeight();
        if (GameDataManager.Instance.LanguageSelect == 0 && this.isHaiWaiVer)
        {

            GameObject.Find("Canvas/Title").GetComponent<Image>().sprite = Resources.Load("uiassets/loadingLogo_cn_haiwai", typeof(Sprite)) as Sprite;

            
        }
        else if (GameDataManager.Instance.LanguageSelect == 0 && !this.isHaiWaiVer)
        {
            GameObject.Find("Canvas/Title").GetComponent<Image>().sprite = Resources.Load("uiassets/loadingLogo_cn", typeof(Sprite)) as Sprite;

       
        }

        StartCoroutine(SplashRun());
    }

    IEnumerator SplashRun()
    {
        // Activation is held back so the scene loads during the fade; it switches when the
        // background fade completes, about two seconds after the coroutine starts.
        AsyncOperation async = SceneManager.LoadSceneAsync("MainScene");
        async.allowSceneActivation = false;
        yield return new WaitForSeconds(1f);
        GameObject.Find("Canvas/Bg").GetComponent<Image>().DOFade(0, 1).OnComplete(() =>
        {
            async.allowSceneActivation = true;
        });
        GameObject.Find("Canvas/Title").GetComponent<Image>().DOFade(0, 1);
        // The info texts fade only if the Info object exists and is active.
        if (GameObject.Find("Canvas/Info") && GameObject.Find("Canvas/Info").activeSelf)
        {
            GameObject.Find("Canvas/Info/Text").GetComponent<Text>().DOFade(0, 1);
            GameObject.Find("Canvas/Info/Text1").GetComponent<Text>().DOFade(0, 1);
            GameObject.Find("Canvas/Info/Text2").GetComponent<Text>().DOFade(0, 1);
        }

    }

    void Update()
    {

    }
}
