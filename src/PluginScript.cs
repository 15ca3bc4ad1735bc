/*
 * Keeps one persistent instance in the scene and turns game calls into calls on the AndroidPlugin
 * and AdinCube wrappers. Each call is guarded by an inspector flag such as pub, tracker,
 * gameCenter, inApp or cloud, so a disabled service quietly does nothing. Awake runs the setup in
 * a fixed order: ad key and interstitial listeners, screen sleep, the internal purchase listener,
 * the duplicate check, native initialisation with the eventHandler type, then product
 * registration. Results come back as strings to public methods such as transactionOk,
 * retrievePrice and DataCloud, which parse them, update listInApp and raise the C# events the game
 * subscribes to. Achievements and leaderboards are found by their idIOS string and submitted with
 * the matching idAndroid.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// the main object in the scene which has monobehaviours script of the plugin
/// It's  possible to customize the behaviour of this script if its public attributes in inspector
public class PluginScript : MonoBehaviour
{

    /// a boolean: when PlayerPref are modified, tag this attribut to true, the save will occurs at the next LateUpdate (= End of frame)
    public bool toSavePlayerPrefs = false;

	/// a boolean: Mmusia services are enabled or not. It's possible to check it and disable Mmusia if connexion fails
	public bool mmusiaEnabled;
    /// a boolean: IOs In app purchase are enabled or not. It's possible to check it and disable In app purchase if connexion fails
    public bool inAppIOS;
    /// a boolean: Android In app purchase are enabled or not. It's possible to check it and disable In app purchase if connexion fails
    public bool inAppAndroid;
    /// a boolean: Android In app purchase are enabled. It's possible to check it and disable In app purchase if connexion fails
    public bool inAppWP8;
    /// a boolean: background screen is always on , or if off it could be turn off automatically
    public bool screendimming = false;

    ////////////////////////////
    // Services Activation
    /// a boolean: tracker services are enabled or not.
    public bool tracker;
    /// a boolean: Game Center (or GameService on Android) services are enabled or not.
    public bool gameCenter;
	/// a boolean: publisher services are enabled or not.
	public bool pub;
	/// a boolean: use ads in test mode or production mode
    public bool testPub;
    /// a boolean: use payments in test mode or production mode
    public bool testInapp;
    /// a boolean: use  interstitiel service do display full screen ads (need an activation on the backoffice)
    public bool interstitiel;
    /// a boolean: use cloud save of player game progression
    public bool cloud = false;

    /// a public field string: The package's name of your android game.
    /// the package's name of the android game (in java like com.get.mygame ) to parameters some javascriptInterface with Android native code.(use to retrieve information about the current android game)
    [Space(10f)]
    public string packageName;

    /// a public field string: a url to share your android game on google+
    public string googlshare;

    ///@cond MMUSIA
    /// a public field string: A properties used to parameters of the mini page of the newsleter option in my apps
    /// a single short string (default empty) containing the (short text containing same info as the full description in Itunes connect) of your game if you want the next
    public string minipage = null;
    ///@endcond

    ////////////////////////////
    // SHARING
    /// a public field string: for android,  the id of the interstitiel ad
    [trim]
	[Space(10f)]
    public string interstitielAndroid;
    /// a public field string: for android, the admob id managing the ads on iphone format) on banner ads
    [trim]
    public string interstitielIphone = null;
    /// a public field string: for android, the admob id managing the ads on ipad format) on banner ads
    [trim]
    public string interstitielIpad = null;
    /// a public field string: for android, the admob id managing the ads on 320x480 iphone/ipad format)
    [trim]
    public string interstitielWp8 = null;

    ////////////////////////////
    // DEVICE INFO
    /// a public field string: Ios Tracker management
    [Space(10f)]
    public string idenTrackerIOS = null;
    /// a public field string: Wp8 Tracker management
    public string idenTrackerWP8 = null;

    /// a public field string: the identifier of the Android app for android In-App service sending data about ressources in the application
    public string idApp;

	/// <summary>
	/// These three fields are shared by saveImageInAlbum and OnFinishSaveImageInAlbum: the object
	/// to message, the method name to call on it, and the path to hand back. Only one request is
	/// held at a time, so a second call before completion overwrites the first.
	/// </summary>
	private GameObject targetSIA;
	private string callbackSIA;
	private string pathSIA;

    /// a public string: the name of the MonoBehaviours declared in all the Plugins objects of all activity
    public string eventHandler;

    /// a public string: the name of the  MonoBehaviours declared in all the Plugins objects of all activity
    public string eventHandlerWP8;

    ////////////////////////////
    // ADINCUBE
    /// Specify your AndroidKey given by adincube
    public string adincube_android_key;
    /// Specify your iOSKey given by adincube
    public string adincube_iOS_key;
    /// <summary>
    /// Kept in step by the AdinCube listeners wired in Awake and by the Notify methods. Ready
    /// becomes true once an ad is cached and false once it is shown or closed; open covers the time
    /// between shown and hidden.
    /// </summary>
    private bool isInterstitielReady = false;
    private bool isInterstitielOpen = false;
    /// <summary>
    /// Pixel offsets passed to AdinCube.Banner.Show. SetOffsets2AdInCube resets them to zero on
    /// every showPub, so values never carry over from one banner to the next.
    /// </summary>
    private int pubOffsetX = 0;
    private int pubOffsetY = 0;

    /// List of all InApps sold by your android game
    ///@if jp
    /// /// アンドロイドゲーム＆アプリで売っているApp内課金のリスト
    ///@endif
	[Space(10f)]
    public List<PluginProps.InApp> listInApp = new List<PluginProps.InApp>();
    /// List of all Ads requested by your android game and human game design (ads displayed...)
    public List<PluginProps.AdConfig> listAds = new List<PluginProps.AdConfig>();
    /// List of all VideoAds provided by your Android game and Human Game design (ads dispayed ...)
    public List<PluginProps.AdVideoConfig> listVideoAds = new List<PluginProps.AdVideoConfig>();
    /// List of all achievements requested by your android game and human game design
    public List<PluginProps.Achievement> listAchievements = new List<PluginProps.Achievement>();
    /// List of all leaderbords requested by your android game and human game design
    public List<PluginProps.Leaderboard> listLeaderboards = new List<PluginProps.Leaderboard>();
    /// List of all leaderbords requested by your android game and human game design
    public List<PluginProps.ServicesEvent> listEvents = new List<PluginProps.ServicesEvent>();

    /// Does the banner displayed? 
    public bool Adskit_UseHeader = true;

    /// Call back from plugin to game's listener when
    public event Action onLateUpdate = delegate () { };

    /// event use by game to wait a in in apps transaction information
    public event Action<bool, PluginProps.InAppType, string> InAppTransaction = delegate (bool b, PluginProps.InAppType i, string t) { };
    /// event use by game to wait a in price transaction information
    public event Action<string, string> InAppPrice = delegate (string idApp, string price) { };

    /// <summary>
    /// Unlike the events above, these have no empty default handler. They stay null until the game
    /// subscribes, which is why changeCloudValue, finishChangeCloud and DataCloud test them before
    /// raising.
    /// </summary>
    public event PluginCloudDelegate CloudChange;
    public event PluginFinishCloudDelegate CloudFinish;
    public event PluginDataCloudDelegate CloudData;

    /// <summary>
    /// Signatures of the cloud events: a key/value string for a change, raw bytes for loaded data,
    /// and no argument for completion.
    /// </summary>
    public delegate void PluginCloudDelegate(string keyvalue);
    public delegate void PluginDataCloudDelegate(byte[] data);
    public delegate void PluginFinishCloudDelegate();

    /// <summary>
    /// Runs after every Update of the frame, so onLateUpdate listeners see the frame's final state.
    /// Any number of PlayerPrefs changes flagged during the frame cost a single Save. The flag is
    /// cleared afterwards, so the next frame writes nothing unless something sets it again.
    /// </summary>
    void LateUpdate()
    {
        // Needs no null check, because the event starts out with an empty delegate.
        onLateUpdate();
        if (toSavePlayerPrefs) PlayerPrefs.Save();
        toSavePlayerPrefs = false;
    }

	///@cond MMUSIA
    /// a boolean :in app purchase is enable or not
    public bool inApp { 
        // Only the Android flag counts; inAppIOS and inAppWP8 play no part in whether the purchase
        // methods run.
        get { 
            return inAppAndroid;
        } 
    }
	///@endcond

    public float dpi()
    { 
        // Passes 160, the same base density that SetOffsets2AdInCube divides by when it turns
        // banner sizes into pixels.
        return AndroidPlugin.Core.dpi(160);
    }

    /// the version code of the game
    public string versionCode
    {
        get
        {
			// Returns Application.version, the version string from the Unity player settings.
			return Application.version;
        }
    }


    private static PluginScript instance = null;
    /// <summary>
    /// Falls back to a scene search if Awake has not run yet, so early callers still get the
    /// component. Awake then sets the field and destroys any later duplicate.
    /// </summary>
    public static PluginScript Instance
    {
        get
        {
            if (instance == null)
            {
                // FindObjectOfType returns null when no PluginScript is loaded, so callers may get
                // null here.
                instance = FindObjectOfType<PluginScript>(); 
            }
            return instance;
        }
    }

    /// function call on Start phasis, inits the object 
    void Awake()
    {
        // This runs before the duplicate check below. Every PluginScript that wakes therefore sets
        // the key; only the one kept, with interstitiel on, subscribes listeners, so a duplicate
        // destroyed a moment later leaves none behind.
        AdinCube.SetAndroidAppKey(adincube_android_key);

        if (this.interstitiel && (instance == null || instance == this))
        {

            AdinCube.Interstitial.Init();

            // The three listeners keep the flags in step with the ad's life cycle: OnAdCached
            // marks it ready, OnAdShown clears ready and marks it open, and OnAdHidden clears
            // open.
            AdinCubeInterstitialEventManager.OnAdCached += () =>
            {
                this.isInterstitielReady = true;
                
            };

            AdinCubeInterstitialEventManager.OnAdShown += () =>
            {
                this.isInterstitielReady = false;
                isInterstitielOpen = true;
                
            };

            AdinCubeInterstitialEventManager.OnAdHidden += () =>
            {
                isInterstitielOpen = false;   
            };
            
        }

        // With screendimming off the screen never sleeps while the game runs; with it on, the
        // device's own timeout stays in force.
        if (!screendimming)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Hooks selfInAppTransaction into the event alongside any game handlers. This keeps the
        // paid flags in listInApp current whenever transactionOk, transactionNok or transaction
        // raises it.
        this.InAppTransaction += this.selfInAppTransaction;

        gameObject.name = "Plugin";

		// When AndroidPlugin.Core.IsAmazon() is true, gameCenter is switched off before any game
		// services setup. Every achievement, leaderboard and quest method guarded by gameCenter
		// then returns early.
		if (AndroidPlugin.Core.IsAmazon())
		{
			gameCenter = false;
		}

        // A second PluginScript, for example one from a reloaded scene, removes itself and its
        // GameObject and stops here. The duplicate therefore does not repeat native initialisation
        // or product registration.
        if (instance != null && instance != this)
        {
           Destroy(this);
            Destroy(gameObject);
            return;
        }

        instance = this;
        // DontDestroyOnLoad on the component keeps its GameObject alive across scene loads.
        DontDestroyOnLoad(this);

        // Either test flag adds a DEBUGMODE component to this same object.
        if (testPub || testInapp)
        {
            gameObject.AddComponent<DEBUGMODE>();
        }
        

        // eventHandler must name a type with a public parameterless constructor. If the created
        // object is not an AndroidPlugin.EventHandler, the as cast gives null and Initialize
        // receives null.
        AndroidPlugin.Core.Initialize(System.Activator.CreateInstance(Utils.GetTypeByName(this.eventHandler)) as AndroidPlugin.EventHandler);

		if (this.mmusiaEnabled) initMMusia();

        // Product ids are lower-cased on registration, and purchases, prices and paid flags also
        // compare in lower case, so inspector ids may use any case. Details are requested only
        // once, after every product is added, so listInApp must be filled before Awake.
        if (this.inApp)
        {
            foreach(PluginProps.InApp iapp in listInApp)
            {
                AndroidPlugin.Inapp.addProduct(iapp.identifier.ToLower());
            }

            AndroidPlugin.Inapp.loadProductDetails();
        }

        if (this.gameCenter) initGameCenter();

        // An empty idApp only logs a warning; start-up carries on.
        if (string.IsNullOrEmpty(this.idApp))
        {
            Debug.LogWarning("idApp vide, le ask4rate ne fonctionnera pas");
        }
    }

    void InterstitielPreload()
    {
    }

    public void openItunes(string s)
    {
        Application.OpenURL(s);
    }

    /// If your application has an interstitiel ad enabled, call this method at the end of the game (victory ...) 
    public void InterstitielShow()
    {

        // Checks pub, not interstitiel or the ready flag, so the call reaches AdinCube whenever
        // ads are enabled.
        if (pub)
        {
            AdinCube.Interstitial.Show();

        }

    }

    /// <summary>
    /// Resets both interstitial flags in one call, covering the shown and hidden steps together,
    /// then calls InterstitielPreload.
    /// </summary>
    public void NotifyInterstitielClosed()
    {
        this.isInterstitielReady = false;
        this.isInterstitielOpen = false;

        this.InterstitielPreload();

    }

    /// <summary>
    /// Has the same effect as the OnAdCached listener, for callers that report the load themselves.
    /// </summary>
    public void NotifyInterstitielLoaded()
    {
        this.isInterstitielReady = true;
    }


    /// <summary>
    ///  Initialize MMusia services
    /// </summary>
    public void initMMusia()
	{
		if (!mmusiaEnabled) return;
    }

    /// <summary>
    /// Disaply the cross promotion webservice on Android
    /// Deprecated for lack of subscribers and not retro compatible.
    /// </summary>
    public void showMoreGames()
    {
        // Like every Mmusia call here, does nothing unless mmusiaEnabled is set.
        if (!mmusiaEnabled) return;
        
        AndroidPlugin.Mmusia.showMoreGames();
    }

    /// <summary>
    ///	 All others games provided by the publisher's services
    /// Deprecated for lack of subscribers and not retro compatible.
    /// </summary>
    public void showOtherGames()
    {
        if (!mmusiaEnabled) return;

        AndroidPlugin.Mmusia.showOtherGames();
    }

    /// <summary>
    /// News page, retrieved from our webServices
    /// </summary>
	public void showNews()
	{
		if (!mmusiaEnabled) return;
		
		AndroidPlugin.Mmusia.showNews();
	}


	///@cond SOON
	
    /// <summary>
	/// Promotion page
	/// </summary>
	public void showPromo()
	{
		if (!mmusiaEnabled) return;
	}
	
	///@endcond
	
	
	[System.Obsolete("Use native code instead")]
	public void startAsk4Rate()
	{
		AndroidPlugin.Mmusia.startAsk4Rate();
	}
	
	public void rate()
	{
		// Goes through AndroidPlugin.Core rather than the Mmusia rating flow, so it works even
		// with mmusiaEnabled off.
		AndroidPlugin.Core.showGooglePlayGamePage();
	}


	[System.Obsolete("Use native code instead")]
	/// <summary>
	/// User inteface to display Ask 4 Rate (Feedback for customer : Rate the game 5 stars !
	/// 
	/// Ask For Rate is an easy way to know if users are liking your app, to ask
	/// them to rate it on the store or initiate a private feedback if user was not
	/// satisfied. All you have to do is to add Ask For Rate to your project and
	/// configure it from the backoffice.
	/// 
	/// Ask For Rate has various levels of granularity for you to customize
	/// according to each user’s profile
	/// 
	/// On Android it’s also possible to ask users to rate your app from within
	/// Ask For Rate or even automatically into your on-boarding process instead
	/// of them having to leave your app.
	/// </summary>
	public void showAsk4Rate()
	{
		AndroidPlugin.Mmusia.showAsk4Rate();
	}
	
	
	/// <summary>
	/// Set offsets2 ad in cube may be overidden by certain layout for Android
	/// </summary>
	/// <param name="p">The publisher ad.</param>
	/// <param name="offsetX">Offset x.</param>
	/// <param name="offsetY">Offset y.</param>
	public void SetOffsets2AdInCube(PluginProps.AdConfig p, int offsetX, int offsetY)
    {
        // Offsets are reset first. Positions other than LEFT, RIGHT and CENTER therefore get 0,0
        // and ignore offsetX and offsetY.
        pubOffsetX = 0;
        pubOffsetY = 0;

        switch (p.position)
        {
            case PluginProps.AdUserPos.LEFT:
            case PluginProps.AdUserPos.RIGHT:
            case PluginProps.AdUserPos.CENTER:
                // Sizes are in density-independent units: 300x250 for SQUARE, otherwise 1024x90 on
                // tablets or 320x50 on phones.
                bool isSquare = p.type == PluginProps.AdUserType.SQUARE;
                float w = isSquare ? 300 : (Utils.isTablet ? 1024 : 320);
                float h = isSquare ? 250 : (Utils.isTablet ? 90 : 50);

                //Get pixels of width/height
                w = dpi() * w / 160; // Just an estimation ...
                h = dpi() * h / 160; // For now we should have only 320x50 or 300x250 banners

                pubOffsetX += offsetX;
                // Centres the ad vertically. On a 1920-pixel-high screen with h at 100, 960 - 50
                // gives 910, plus offsetY. pubOffsetX is simply offsetX, because it starts from 0.
                pubOffsetY = Mathf.RoundToInt((Screen.height / 2f) - (h / 2f)) + offsetY;

                break;
        }

    }


    
    /// <summary>
    /// convert userposition to adincube position
    /// </summary>
    /// <returns>The adincube.</returns>
    /// <param name="pos">Position.</param>
    public AdinCube.Banner.Position Convert2Adincube(PluginProps.AdUserPos pos)
    {
        // LEFT, CENTER and RIGHT map to bottom anchors; their vertical place comes from the offset
        // SetOffsets2AdInCube computes. Any other value logs an error and falls back to
        // BOTTOM_CENTER instead of throwing.
        switch (pos)
        {
            case PluginProps.AdUserPos.BOTTOM:
                return AdinCube.Banner.Position.BOTTOM_CENTER;

            case PluginProps.AdUserPos.BOTTOMLEFT:
                return AdinCube.Banner.Position.BOTTOM_LEFT;

            case PluginProps.AdUserPos.BOTTOMRIGHT:
                return AdinCube.Banner.Position.BOTTOM_RIGHT;

            case PluginProps.AdUserPos.TOP:
                return AdinCube.Banner.Position.TOP_CENTER;

            case PluginProps.AdUserPos.TOPLEFT:
                return AdinCube.Banner.Position.TOP_LEFT;

            case PluginProps.AdUserPos.TOPRIGHT:
                return AdinCube.Banner.Position.TOP_RIGHT;

            case PluginProps.AdUserPos.LEFT:
                return AdinCube.Banner.Position.BOTTOM_LEFT;

            case PluginProps.AdUserPos.CENTER:
                return AdinCube.Banner.Position.BOTTOM_CENTER;

            case PluginProps.AdUserPos.RIGHT:
                return AdinCube.Banner.Position.BOTTOM_RIGHT;

            default:
                Debug.LogError("Position inconue pour adincube : " + pos);
                return AdinCube.Banner.Position.BOTTOM_CENTER;
        }
    }
    

    /// <summary>
    /// When you want to show the banner on page
    /// </summary>
    public void showPub(int idLastPub, int offsetX=0, int offsetY=0)
    {
        // idLastPub indexes listAds directly, so it must lie between 0 and Count-1.
        if (!pub) return;

        this.listAds[idLastPub].shown = true;

        PluginProps.AdConfig p = this.listAds[idLastPub];

        SetOffsets2AdInCube(p, offsetX, offsetY);

        if (p.type == PluginProps.AdUserType.BANNER)
        {
            // Tablets get the SMART size and phones the standard BANNER size, both placed with the
            // offsets just computed.
            AdinCube.Banner.Show((Utils.isTablet ? AdinCube.Banner.Size.SMART : AdinCube.Banner.Size.BANNER), Convert2Adincube(p.position), pubOffsetX, pubOffsetY);
        }
        else
        if (p.type == PluginProps.AdUserType.SQUARE)
        {
            AdinCube.Banner.Show(AdinCube.Banner.Size.MEDIUM_RECTANGLE, Convert2Adincube(p.position), pubOffsetX, pubOffsetY);
        }
    }

    /// <summary>
    /// When you want to hide the banner
    /// </summary>
    public void hidePub(int idLastPub) 
    {
        // Banner and square ads are both hidden with the same AdinCube.Banner.Hide call; the shown
        // flag is cleared whatever the type.
        if (!pub) return;

        this.listAds[idLastPub].shown = false;

        if (this.listAds[idLastPub].type == PluginProps.AdUserType.BANNER)
        {
            AdinCube.Banner.Hide();
            return;
        }
        else
        if (this.listAds[idLastPub].type == PluginProps.AdUserType.SQUARE)
        {
            AdinCube.Banner.Hide();
            return;
        }
    }

    public void initTracker(string idTracker)
    {
        if (!tracker) return;
    }

    public void initCloud()
    {
        if (cloud)
        {
        }
    }

    /// <summary>
    /// Tracking a view
    /// </summary>
    /// <param name="track">Track id in trackers to report.</param>
    public void track(string track)
	{
		if (!tracker) return;

        // Sends the view and dispatches it in one call.
        AndroidPlugin.Analytics.trackAndDispatch(track);
	}
	
	/// <summary>
	/// Tracking dimension
	/// </summary>
	/// <param name="dimentionID">Dimention ID.</param>
	/// <param name="val">Value.</param>
	public void trackDimension(int dimentionID, int val)
	{
		if (!tracker) return;

        // The value is turned into a decimal string first: 42 becomes "42".
        AndroidPlugin.Analytics.trackDim(dimentionID, string.Empty+val);
	}
	
	/// <summary>
	/// Tracking metric
	/// </summary>
	/// <param name="metricID">Metric ID.</param>
	/// <param name="val">Value.</param>
	public void trackMetric(int metricID, int val)
	{
		if (!tracker) return;

        // Metrics go through trackStat with the same int-to-string conversion as dimensions.
        AndroidPlugin.Analytics.trackStat(metricID, string.Empty+val);
	}


	///@cond privateStuff

    /// private methods for deails and not for users
   public string idandroid_of_event(string name)
    {
        // Searches by exact, case-sensitive name. If names repeat the first match wins, and null
        // comes back when none matches.
        PluginProps.ServicesEvent se = this.listEvents.Find(delegate (PluginProps.ServicesEvent x) {
            return x.name == name;
        });
        if (se == null) return null;

        return se.idAndroid;
    }   
	  
    public void SendServicesEvent(string name, int increment)
	{
        // Not guarded by gameCenter or sign-in. An unknown name passes null as the event id.
        AndroidPlugin.GameServices.Events.increment(idandroid_of_event(name),increment);
    }
		
	/// <summary>
	/// Game services connection
	/// </summary>
	public void initGameCenter()
	{
		if (!gameCenter) return;
	}

	public void resetAchievement()
	{
		if (!gameCenter) return;
	}

	///@endcond



    /// private methods
    private int achivementExist(int idAchievement)
    {
        // Treats the number as a list index: with three achievements, 2 returns 2 and 3 returns
        // -1.
        return listAchievements.Count > idAchievement ? idAchievement : -1;
    }

    /// private methods
    private int achivementExist(string idAchievement)
    {
        // Compares the game's string id with idIOS, case-sensitively; the returned index is then
        // used to read idAndroid. The first duplicate wins, and -1 means not found.
        for (int i=0; i<listAchievements.Count; i++)
        {
            if (listAchievements[i].idIOS.Equals(idAchievement))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Method for submitting a new achievement.
    /// </summary>
    /// <param name="idAchievement">Index in the Achievements array (regarding as idArchievement in iTunesConnect).</param>
    public void submitAchievement(string idAchievement)
	{
		// Checks run in a fixed order: the service flag, then the lookup, which logs an error for
		// an unknown id, then sign-in. A signed-out player is skipped silently, and nothing is
		// kept to send later.
		if (!gameCenter) return;

        int idAchievementInt = achivementExist(idAchievement);
        if (idAchievementInt == -1)
        {
            Debug.LogError("Achievement -" + idAchievement + "- not found");
            return;
        }

		if (!AndroidPlugin.GameServices.isSignedIn())
		{
			return ;
		}

        AndroidPlugin.GameServices.Achievements.unlock(listAchievements[idAchievementInt].idAndroid);
    }

    /// Method for submitting a new achievement.
    /// param name="idAchievement">Index in the Achievements array (regarding as idArchievement in iTunesConnect).
    [System.Obsolete("use string identifier")]
    public void submitAchievement(int idAchievement)
    {
        // Same flow as the string overload, except the number is a list index.
        if (!gameCenter) return;

        int idAchievementInt = achivementExist(idAchievement);
        if (idAchievementInt == -1)
        {
            Debug.LogError("Achievement -" + idAchievement + "- not found");
            return;
        }

		if (!AndroidPlugin.GameServices.isSignedIn())
		{
			return ;
		}

        AndroidPlugin.GameServices.Achievements.unlock(listAchievements[idAchievementInt].idAndroid);
    }

    public PluginProps.Achievement GetAchievment(string idAchievement)
    {
        // Does not check gameCenter. Returns the inspector entry, or null with an error log.
        int id = achivementExist(idAchievement);
        if (id == -1)
        {
            Debug.LogError("Achievmennt -" + idAchievement + "- not found");
            return null;
        }

        return listAchievements[id];
    }

    /// Incremental Achievement 
    public void submitAchievementIncrement(string idAchievement, int increment)
    {
        // Same guard order as submitAchievement. The increment is passed on unchanged to the
        // incremental unlock under idAndroid.
        if (!gameCenter) return;

        int idAchievementInt = achivementExist(idAchievement);
        if (idAchievementInt == -1)
        {
            Debug.LogError("Achievmennt -" + idAchievement + "- not found");
            return;
        }

        if (!AndroidPlugin.GameServices.isSignedIn())
        {
            return;
        }

        AndroidPlugin.GameServices.Achievements.increment(listAchievements[idAchievementInt].idAndroid, increment);
    }


    ///@cond DEPRECATED
    /// Method for submitting a new achievement.
    /// param name="idAchievement">Index in the Achievements array (regarding as idArchievement in iTunesConnect).
    [System.Obsolete("use string identifier")]
    public void submitAchievementIncrement(int idAchievement, int increment)
    {
        if (!gameCenter) return;

        // Index-based twin of the string overload above, with the same guards.
        int idAchievementInt = achivementExist(idAchievement);
        if (idAchievementInt == -1)
        {
            Debug.LogError("Achievmennt -" + idAchievement + "- not found");
            return;
        }

        if (!AndroidPlugin.GameServices.isSignedIn())
        {
            return;
        }

        AndroidPlugin.GameServices.Achievements.increment(listAchievements[idAchievementInt].idAndroid, increment);
    }
    ///@endcond


    /// private methods
    private int leaderboardExist(int idLeaderboard)
    {
        // Same index rule as achivementExist: a number below Count is returned as it is, otherwise
        // -1.
        return listLeaderboards.Count > idLeaderboard ? idLeaderboard : -1;
    }

    /// private methods
    private int leaderboardExist(string idLeaderboard)
    {
        // Matches idIOS case-sensitively, returning the first index found or -1.
        for (int i = 0; i < listLeaderboards.Count; i++)
        {
            if (listLeaderboards[i].idIOS.Equals(idLeaderboard))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Method for submitting a new score.
    /// </summary>
    /// <param name="idLeaderboard">Index in the LeaderBoard array.</param>
    /// <param name="score">Score to submit in the leaderboard</param>
    public void submitScore(string idLeaderboard, int score)
    {
        // Submits under the matching idAndroid only when gameCenter is on and the player is signed
        // in. The other cases just return, and only an unknown id is logged.
        if (!gameCenter) return;

        int idleaderboardInt = leaderboardExist(idLeaderboard);
        if (idleaderboardInt == -1)
        {
            Debug.LogError("leaderboard -" + idLeaderboard + "- not found");
            return;
        }

        if (!AndroidPlugin.GameServices.isSignedIn())
        {
            return;
        }

        AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[idleaderboardInt].idAndroid, score);
    }

    [System.Obsolete("use string identifier")]
    public void submitScore(int idLeaderboard, int score)
    {
        if (!gameCenter) return;

        int idleaderboardInt = leaderboardExist(idLeaderboard);
        if (idleaderboardInt == -1)
        {
            Debug.LogError("leaderboard -" + idLeaderboard + "- not found");
            return;
        }

        if (!AndroidPlugin.GameServices.isSignedIn())
        {
            return;
        }

        AndroidPlugin.GameServices.Leaderboards.submitScore(listLeaderboards[idleaderboardInt].idAndroid, score);
    }

    /// it's a Game Center Quest (look in game center mannual)
    public void showQuests()
    {
        if (!gameCenter) return;

        // Opens the quests screen with every quest selected.
        AndroidPlugin.GameServices.Quests.show(AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);        
    }
    
    /// DON'T USE THIS
    public void showLeaderboardAchievements()
    {
        if (!gameCenter) return;
    }

    ///Method to display the social interface of the network to show its successes.
    public void showAchievements()
    {
        // Unlike the submit methods, opens the screen without any gameCenter or sign-in check.
        AndroidPlugin.GameServices.Achievements.show();
    }

    /// Method to display the social network interface to display the scores on the leaderboards.
    public void showLeaderboards()
    {
        // With exactly one leaderboard, its own screen opens directly; with none or several, the
        // screen listing all leaderboards opens.
        if (listLeaderboards.Count == 1)
        {
            AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[0].idAndroid);
        }
        else
        {
            AndroidPlugin.GameServices.Leaderboards.showAll();
        }
    }

    ///Method to display the social interface of the network to display the social score on the leaderboard.
    /// param name="i">Index that refers to the item in the Leaderboards array.
    public void showLeaderboard(string id)
    {
        // An id that matches no idIOS in listLeaderboards is logged and nothing is shown.
        int i = leaderboardExist(id);
        if (i == -1)
        {
            Debug.LogError("leaderboard -" + id + "- not found");
            return;
        }
        AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[i].idAndroid);
    }


    /// Method to connect the player to GameCenter mannually
    public void GPGSLogin()
    {
        AndroidPlugin.GameServices.signIn();
    }

    /// Method to disconnect the player to GameCenter mannually
    public void GPGSLogout()
    {
        AndroidPlugin.GameServices.signOut();
    }

    /// Method to know if the player is connected to Game Center
    public bool isSignedIn()
    {
        return AndroidPlugin.GameServices.isSignedIn();
    }



	/// <summary>
	///  For future services
	/// </summary>
	public void showBuyFeature(string featureID, string title, string desc, string developerPayload)
    {
        
		// Only the lower-cased id and developerPayload reach purchaseItem, which matches the
		// lower-case ids registered in Awake.
		if (!inApp) return;
       
        Debug.Log("showBuyFeature(" + featureID.ToLower() + ");");

        AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), developerPayload);
    }

    public void BuyFeature(string featureID, string devpl)
    {
        // Takes the same purchase path as showBuyFeature. It only starts the purchase; no result
        // is returned here.
        if (!inApp) return;

        Debug.Log("BuyFeature(" + featureID.ToLower() + ");");

        AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), devpl);
    }

    public void restorePurchases()
    {
        if (!inApp) return;
        
        // Requests the purchase details again; this method does not raise InAppTransaction itself.
        AndroidPlugin.Inapp.loadPurchaseDetails();
    }

	/// <summary>
	///  link to newsletter subscription
	/// </summary>
	public string newsletterURl {
		get {
			// Appends the last dot-separated part of packageName as the source, so com.get.mygame
			// gives mygame. A name without dots is used whole, because LastIndexOf returns -1 and
			// Substring then starts at 0.
			string pn = getPName();
			return "http://m.publisher.example/redir.aspx?quid=nl&os=Android&source=" + pn.Substring(pn.LastIndexOf(".") + 1);
		}
	}

    /// <summary>
    /// Display our facebook page for android
    /// </summary>
    public void showMagmaFacebook()
    {
        showFacebook("FACEBOOK_PAGE_ID");
    }

    public void showFacebook(string idPage)
    { 
        if (AndroidPlugin.Core.HasFacebookApp())
        {
            Application.OpenURL("fb://page/" + idPage);
        }
        else
        {
            Application.OpenURL("http://www.facebook.com/" + idPage);
        }
    }



    public void share(string msg, string subject, string title, string shareURL)
    { 
        AndroidPlugin.Core.share(msg, subject, title, shareURL);
    }


	public void saveImageInAlbum(string path, GameObject target, string callback)
	{
		// Only records the target, the callback name and the path. OnFinishSaveImageInAlbum later
		// sends the path back to the target.
		targetSIA = target;
		callbackSIA = callback;
        pathSIA = path;
	}

    private void OnFinishSaveImageInAlbum(string n)
    {
        // The target receives the stored pathSIA, not the argument n. DontRequireReceiver means a
        // missing callback method raises no error. targetSIA is cleared afterwards, so a second
        // finish notice does nothing.
        if (targetSIA != null)
		    targetSIA.SendMessage(callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);

        targetSIA = null;
    }



    public void cancelAllNotifications()
    {
    }

    public void notify(int seconds, string msg)
    {
    }

    public void notifyRepeat(int seconds, string msg, PluginProps.CalendarUnit unit)
    {
    }



    /// <summary>
    /// Shows the web.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="url">URL.</param>
    [System.Obsolete("use Application.openURL")]
    public void showWeb(string title, string url)
	{

        // Opens url through AndroidPlugin.Core's browser rather than Application.OpenURL.
        AndroidPlugin.Core.showBrowser(url);

    }

    /// Save the data player in the cloud
    public void saveDataForCloud(byte[] data)
    {
        if (!cloud) return;

        // Always writes the bytes to app-state key 0.
        AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
    }

	/// <summary>
	/// Save the data player in the cloud (bool)
	/// </summary>
	[System.Obsolete("use android compatible API")]
	public void saveBoolForCloudIOS(string key, bool val)
	{
        if (!cloud) return;
    }

	/// <summary>
	/// Save the data player in the cloud (int)
	/// </summary>
	[System.Obsolete("use android compatible API")]
	public void saveIntForCloudIOS(string key, int val)
	{
        if (!cloud) return;
    }

	/// <summary>
	/// Save the data player in the cloud (float)
	/// </summary>
	[System.Obsolete("use android compatible API")]
	public void saveFloatForCloudIOS(string key, float val)
	{
        if (!cloud) return;
    }

	/// <summary>
	/// Save the data player in the cloud (string)
	/// </summary>
	[System.Obsolete("use android compatible API")]
	public void saveStringForCloudIOS(string key, string val)
	{
        if (!cloud) return;
    }

	///@cond privateStuff
    public string getPName()
    {
        return this.packageName;
    }

    /// <summary>
    /// Ids are compared case-insensitively by lower-casing both. A successful buy sets paid for
    /// InAppBuyed or InAppRestored and clears it for any other type, because the else binds to the
    /// inner if. A failed transaction, with buy false, leaves paid as it was. The loop does not
    /// stop at the first match, so duplicate entries are all updated.
    /// </summary>
    private void selfInAppTransaction(bool buy, PluginProps.InAppType ty, string identifier)
    {
        foreach ( PluginProps.InApp iapp in listInApp)
            if (iapp.identifier.ToLower().Equals(identifier.ToLower()))
                if (buy && (ty==PluginProps.InAppType.InAppBuyed || ty==PluginProps.InAppType.InAppRestored) )
                    iapp.paid = true;
                else if (buy)
                    iapp.paid = false;

    }

    /// <summary>
    /// Expects "type/identifier", where type is the integer value of PluginProps.InAppType:
    /// "1/coins" gives (InAppType)1 and "coins". Anything after a second slash is dropped, and
    /// Int32.Parse throws FormatException if the first part is not a number.
    /// </summary>
    public void getTypeInApp(string str, out PluginProps.InAppType type, out string identifier)
    {
        string[] words;

        char[] delimiterChars = { '/' };

        
        words = str.Split(delimiterChars);

        type = (PluginProps.InAppType) (System.Int32.Parse(words[0]));
        identifier = words[1];

    }

    public void transactionOk(string idInApp)
    {
        // InAppTransaction is created with an empty handler, so it is non-null here. The parsed
        // values are raised with buy true, which lets selfInAppTransaction set paid.
        if (this.InAppTransaction != null)
        {
            PluginProps.InAppType type;
            string identifier;
            getTypeInApp(idInApp, out type, out identifier);

            this.InAppTransaction(true, type, identifier);
        }
    }

    public void transactionNok(string idInApp)
    {
        // Raises with buy false, which selfInAppTransaction treats as no change to paid.
        if (this.InAppTransaction != null)
        {
            PluginProps.InAppType type;
            string identifier;
            getTypeInApp(idInApp, out type, out identifier);

            this.InAppTransaction(false, type, identifier);
        }
    }

    public void transaction(bool buy, PluginProps.InAppType type, string idInApp)
    {
        if (this.InAppTransaction != null)
        {
            // Takes values that are already parsed, bypassing the "type/identifier" string format.
            this.InAppTransaction(buy, type, idInApp);
        }
    }
    
    // idinapp= id/price
    public void retrievePrice(string idInApp)
    {
        // Expects "id/price": "coins/1.99" stores 1.99 as the price of coins and raises
        // InAppPrice. The event fires only when a product matches, and only for the first match.
        string[] words;

        char[] delimiterChars = { '/' };

        words = idInApp.Split(delimiterChars);

        foreach (PluginProps.InApp iapp in listInApp)
            if (iapp.identifier.ToLower().Equals((words[0]).ToLower()))
            {
                iapp.price = words[1];
                this.InAppPrice(words[0], words[1]);
                break;
            }
    }

    public void retrievePrice(string idInApp, string price)
    {
        // Stores the price on the first matching product, then raises InAppPrice even when no
        // product matched.
        foreach (PluginProps.InApp iapp in listInApp)
            if (iapp.identifier.ToLower().Equals(idInApp.ToLower()))
            {
                iapp.price = price;
                break;
            }

        if (this.InAppPrice != null)
        {
            this.InAppPrice(idInApp, price);
        }
    }

    public string getPrice(string idInApp)
    {
        // Returns the cached price, which stays unset until a retrievePrice call fills it; unknown
        // ids give null.
        foreach (PluginProps.InApp iapp in listInApp)
            if (iapp.identifier.ToLower().Equals((idInApp).ToLower()))
            {
                return iapp.price;
            }

        return null;
    }


    public void changeCloudValue(string keyvalue)
    {
        // Raised only when the game has subscribed.
        if (CloudChange != null)
            CloudChange(keyvalue);
        
    }
   
    public void finishChangeCloud(string keyvalue)
    {
        // The keyvalue argument is not passed on, because CloudFinish takes no parameters.
        if (CloudFinish != null)
            CloudFinish();
    }

    public void DataCloud(string data)
    {
        // The string must be Base64, or Convert.FromBase64String throws FormatException. The
        // decoded bytes go to the byte[] overload, which raises CloudData.
        byte[] b = System.Convert.FromBase64String(data);

        DataCloud(b);
    }

    public void DataCloud(byte[] data)
    {
        if (CloudData != null)
            CloudData(data);
    }

    /// <summary>
    /// Gets the country code.
    /// </summary>
    /// <returns>The country code.</returns>
    public string getCountryCode()
    {
        return AndroidPlugin.Core.getCountry();
    }


    /// <summary>
    /// List of apps open
    /// </summary>
	public bool mmusiaIsOpen = false;

    [System.Obsolete("it's not the job of the plugin")]
    void MMUSIAListOpen()
	{
		mmusiaIsOpen = true;
    }

    [System.Obsolete("it's not the job of the plugin")]
    void MMUSIAListClose()
	{
		mmusiaIsOpen = false;
    }

	///@endcond


	/// <param name="key">Key.</param>
	public void Mmusia_AppOfTheDayReady(string key)
	{
        // The bool cast relies on the Instance type's own conversion to bool; the call is made
        // only when it yields true.
        if ((bool)AppOfTheDayU5.Instance)
		{
			AppOfTheDayU5.Instance.AppOfTheDayReady(key);
		}
	}


	/// <summary>
	/// Called if privacy fields are tracked.
	/// Privacy fields are displayed in the setting page's game and in ad genius page on iTunes.
	/// </summary>
	public void OnPrivacyTracked()
	{
		// Tracks first, then opens the same page as OnPrivacy, so the two entry points differ only
		// by the analytics call.
		CommonAnalytics.TrackSettingsPrivacyPolicies();
		OnPrivacy();
	}

	/// <summary>
	/// Called then end user is redirected to the privacy page
	/// </summary>
	public void OnPrivacy()
	{
		Application.OpenURL("http://www.publisher.example/privacypolicy/");
	}
}
