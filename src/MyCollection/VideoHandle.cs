/*
 * Wraps rewarded video ads. OnVideo records a tracking event, checks readiness and shows the video
 * through VideoReward. The ShowResult then goes to the caller's callbacks, the inspector
 * UnityEvents and a per-result analytics event. Inspector flags override normal behaviour:
 * _videoAlwaysReady and _videoNeverReady force the readiness check, and _passVideo skips the ad
 * and reports a finished result. _onVideo is true only between a video being shown and its result
 * arriving.
 */
using System;
using CustomTools;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

namespace MyCollection{
	public class VideoHandle : MonoSingleton<VideoHandle>
	{
        #region statemachine
        [Header("Logic")]
        [SerializeField] private bool _debug;

        [SerializeField] private bool _videoAlwaysReady;
        [SerializeField] private bool _videoNeverReady;
        [SerializeField] private bool _passVideo;

        #endregion

        #region translation

        [SerializeField] [Header("Translations")] private TranslatedString _onNoVideoMessage;
        [SerializeField] private TranslatedString _onSkipMessage;
        [SerializeField] private TranslatedString _onFailedMessage;

        #endregion

        #region events
        
        [Header("Events")]
        [SerializeField] private UnityEvent _onNoVideo;
        [SerializeField] private UnityEvent _onSkip;
        [SerializeField] private UnityEvent _onFailed;

        #endregion

        #region properties

        private bool _onVideo;
        
        #endregion

        public bool onVideo
        {
            get { return _onVideo; }
        }

        public string onNoVideoMessage
        {
            get { return _onNoVideoMessage.str; }
        }

        public string onSkipMessage
        {
            get { return _onSkipMessage.str; }
        }

        public string onFailedMessage
        {
            get { return _onFailedMessage.str; }
        }

        /// <summary>
        /// Verify if video is ready or not
        /// </summary>
        /// <returns>return true if video is ready</returns>
        public bool VideoIsReady()
        {
            // _videoAlwaysReady wins over _videoNeverReady, so setting both returns true.
            return _videoAlwaysReady || (VideoReward.Instance.IsReady() && !_videoNeverReady);
        }

        /// <summary>
        /// Launch the video and handle its result
        /// </summary>
        /// <param name="onSuccess">action on video is finished</param>
        /// <param name="trackName">name used for tracking</param>
        /// <param name="onStartVideo">action when video start</param>
        /// <param name="onVideoFailed">action on video is failed</param>
        public void OnVideo(Action onSuccess, string trackName, Action onStartVideo = null, Action onVideoFailed = null)
        {
            // The skip path runs the start callback and the success path, including reward
            // analytics, but sends no TrackUnityAds request event.
            if (_passVideo)
            {
                if (onStartVideo != null)
                {
                    onStartVideo();
                }
                OnEndVideo(ShowResult.Finished, onSuccess, trackName, onVideoFailed);
                return;
            }

            CommonAnalytics.TrackUnityAds(trackName);
            if (VideoIsReady())
            {
                // Set before Show so onVideo reads true while the ad plays; OnEndVideo clears it.
                _onVideo = true;
                VideoReward.Instance.Show(res => OnEndVideo(res, onSuccess, trackName, onVideoFailed));
                if (onStartVideo != null)
                {
                    onStartVideo();
                }
            }
            else
            {
                // With no video, only the _onNoVideo event fires; neither onSuccess nor
                // onVideoFailed is called.
                _onNoVideo.Invoke();

                if (DebugConfig.DEBUG && _debug)
                    Debug.Log("No video available from " + trackName);
            }
        }

        /// <summary>
        /// Failed and Skipped both call onVideoFailed, then their UnityEvent, then analytics; only
        /// Finished calls onSuccess, after the reward is tracked.
        /// </summary>
        private void OnEndVideo(ShowResult result, Action onSuccess, string trackName, Action onVideoFailed)
        {
        	_onVideo = false;

            switch (result)
            {
                case ShowResult.Failed:
                    if (DebugConfig.DEBUG && _debug)
                        Debug.Log("video failed from " + trackName);

                    if (onVideoFailed != null)
                    {
                        onVideoFailed();
                    }
                    _onFailed.Invoke();

                    CommonAnalytics.TrackUnityAdsFailed(trackName);

                    break;
                case ShowResult.Skipped:
                    if (DebugConfig.DEBUG && _debug)
                        Debug.Log("video skipped" + trackName);

                    if (onVideoFailed != null)
                    {
                        onVideoFailed();
                    }
                    _onSkip.Invoke();

                    CommonAnalytics.TrackUnityAdsSkipped(trackName);

                    break;
                case ShowResult.Finished:
                    CommonAnalytics.TrackUnityAdsReward(trackName);

						if (onSuccess != null) {
							onSuccess ();
						}
						break;
            }
        }
	}
}
