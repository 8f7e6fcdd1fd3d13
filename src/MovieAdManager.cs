using UnityEngine;
using System;
using UnityEngine.Advertisements;


public class MovieAdManager : SingletonMonoBehaviour<MovieAdManager> {

    [SerializeField]
    string _unityAdsiosID;
    [SerializeField]
    string _unityAdsAndroidID;

    /// <summary>
    /// 広告プレイヤブルか
    /// </summary>
    public bool CanPlay() {
        return Advertisement.isSupported && Advertisement.IsReady();
    }

    //広告を再生
    public void Play(Action OnFinished = null,Action OnFailed = null,Action OnSkipped = null) {
        Action<ShowResult> resultCallback = result => {
            switch (result) {
                case ShowResult.Finished:
                    if (OnFinished != null) OnFinished();
                    break;
                case ShowResult.Failed:
                    if (OnFailed != null) OnFailed();
                    break;
                case ShowResult.Skipped:
                    if (OnSkipped != null) OnSkipped();
                    break;
            };
        };

        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = resultCallback;
        Advertisement.Show(null,showOptions);
    }
}
