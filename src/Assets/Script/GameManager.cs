/*
 * Runs one hunting level. Start reads the static MenuManager.LevelNo to place the player, set the
 * countdown and spawn deer prefabs loaded from Resources; Update then counts down, tracks deer and
 * decides win or loss. Levels below 7 are won when no object tagged Enemy is left before time runs
 * out; levels 7 and up spawn deer over time at one point and are won when killed, which
 * BuckRun.Dead raises, reaches NoOfDeer. Pause, loss, rewarded retry and completion swap which UI
 * panels and the player are active. GO stops the per-frame checks once a result is shown, and
 * togle lets each screen request its ads once until OnResume or Reward re-arms it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene reloads; it rises on each loss, and its parity in
    /// OnGameOver chooses between the rewarded panel and the game-over panel.
    /// </summary>
    public static int count = 0;
    public Text Rewardedtext;

    public AudioClip Birsound;
    public AudioClip Alarmsound;
    bool alarm;
    AudioSource audioSource;


    public GameObject[] spawnpoints;
    public GameObject[] PlayerStartPoints;
    public GameObject BuckL1;

    public GameObject BuckWalking;
    public GameObject Loading;
    public GameObject GamePlay;
    public GameObject Pauseed;
    public GameObject GameOver;
    public GameObject Complet;
    public GameObject rewardedPanel;

    public GameObject networkPanel;

    public GameObject Player;

    /// <summary>
    /// deerspawned and NoOfDeer are read only in the level 7 and up branch: the first counts timed
    /// spawns and the second is both the spawn cap and the kill target.
    /// </summary>
    public int deerspawned;
    public int NoOfDeer;
    /// <summary>
    /// totaldeer is set once in Start; DeerRemain is refreshed every frame while the gameplay panel
    /// is active.
    /// </summary>
    public int totaldeer;
    public int DeerRemain;

    public int killed;

    public float totalTime;
    public Text timeText;
    public Text totalDeerText;
    public Text RemainDeerText;


    public GameObject[] Deers;

    bool togle;

    /// <summary>
    /// Seconds since the last timed spawn in levels 7 and up; reset to 0 after each spawn.
    /// </summary>
    float counter = 0;

    public static bool nextMissionBool;
    /// <summary>
    /// Start sets NotLoadRV to false on each scene load; when it is true, OnGameOver always shows
    /// the plain game-over panel.
    /// </summary>
    public static bool NotLoadRV;

    /// <summary>
    /// Set by OnGameOver and OnComplet so Update stops testing the end conditions; without it the
    /// loss branch would raise count and call OnGameOver again on every frame. Reward clears it.
    /// </summary>
    bool GO = false;
    // Use this for initialization
    void Start()
    {
        NotLoadRV = false;
        audioSource = GetComponent<AudioSource>();
        networkPanel.SetActive(false);
        // This Resources load replaces whatever was assigned to BuckL1 in the inspector.
        BuckL1 = (GameObject)Resources.Load("BuckL1", typeof(GameObject));

        Loading.gameObject.SetActive(false);
        GamePlay.gameObject.SetActive(true);
        Pauseed.gameObject.SetActive(false);

        Complet.gameObject.SetActive(false);

        GameOver.gameObject.SetActive(false);

        Player = GameObject.FindGameObjectWithTag("Player");

        audioSource.clip = Birsound;
        audioSource.loop = true;
        audioSource.Play();
        Player.gameObject.SetActive(true);

        // 30 seconds is the fallback; levels 1 to 10 each set their own time, and any other
        // LevelNo keeps 30 and spawns nothing.
        totalTime = 30f;
        killed = 0;
        togle = true;
        if (MenuManager.LevelNo == 1)
        {
            Player.transform.position = PlayerStartPoints[0].transform.position;
            Player.transform.rotation = PlayerStartPoints[0].transform.rotation;
            totalTime = 40f;
            // Only indexes 0 to 2 spawn, so spawnpoints needs at least three entries for this
            // level.
            for (int i = 0; i < spawnpoints.Length; i++)
            {
                if (i < 3)
                {
                    Instantiate(BuckL1, spawnpoints[i].transform.position, spawnpoints[i].transform.rotation);

                }
            }
        }
        else if (MenuManager.LevelNo == 2)
        {
            Player.transform.position = PlayerStartPoints[1].transform.position;
            Player.transform.rotation = PlayerStartPoints[1].transform.rotation;

            totalTime = 40f;
            for (int i = 0; i < spawnpoints.Length; i++)
            {
                // Indexes 3 to 5 spawn here, three deer in all.
                if (i > 2 && i < 6)
                {
                    Instantiate(BuckL1, spawnpoints[i].transform.position, spawnpoints[i].transform.rotation);

                }
            }
        }
        else if (MenuManager.LevelNo == 3)
        {
            Player.transform.position = PlayerStartPoints[2].transform.position;
            Player.transform.rotation = PlayerStartPoints[2].transform.rotation;
            totalTime = 60f;

            for (int i = 0; i < spawnpoints.Length; i++)
            {
                // Indexes 3 to 7, five deer.
                if (i > 2 && i < 8)
                {
                    Instantiate(BuckL1, spawnpoints[i].transform.position, spawnpoints[i].transform.rotation);

                }
            }
        }
        else if (MenuManager.LevelNo == 4)
        {
            Player.transform.position = PlayerStartPoints[3].transform.position;
            Player.transform.rotation = PlayerStartPoints[3].transform.rotation;
            totalTime = 50f;
            for (int i = 0; i < spawnpoints.Length; i++)
            {
                // Indexes 8 to 12, five deer; level 5 uses the same points with the walking
                // prefab.
                if (i > 7 && i < 13)
                {
                    Instantiate(BuckL1, spawnpoints[i].transform.position, spawnpoints[i].transform.rotation);

                }
            }
        }
        else if (MenuManager.LevelNo == 5)
        {
            BuckWalking = (GameObject)Resources.Load("BuckWalk", typeof(GameObject));

            Player.transform.position = PlayerStartPoints[4].transform.position;
            Player.transform.rotation = PlayerStartPoints[4].transform.rotation;
            totalTime = 60f;

            for (int i = 0; i < spawnpoints.Length; i++)
            {
                if (i > 7 && i < 13)
                {
                    Instantiate(BuckWalking, spawnpoints[i].transform.position, spawnpoints[i].transform.rotation);

                }
            }
        }
        else if (MenuManager.LevelNo == 6)
        {
            BuckWalking = (GameObject)Resources.Load("BuckWalk", typeof(GameObject));

            Player.transform.position = PlayerStartPoints[0].transform.position;
            Player.transform.rotation = PlayerStartPoints[0].transform.rotation;
            totalTime = 70f;

            for (int i = 0; i < spawnpoints.Length; i++)
            {
                if (i < 3)
                {
                    Instantiate(BuckL1, spawnpoints[i].transform.position, spawnpoints[i].transform.rotation);
                    // Both prefabs spawn at each of points 0 to 2, so six deer share three
                    // positions.
                    Instantiate(BuckWalking, spawnpoints[i].transform.position, spawnpoints[i].transform.rotation);

                }
            }
        }
        else if (MenuManager.LevelNo == 7)
        {
            Player.transform.position = PlayerStartPoints[1].transform.position;
            Player.transform.rotation = PlayerStartPoints[1].transform.rotation;
            // Levels 7 to 10 spawn nothing here; Update creates the running prefab at
            // spawnpoints[13] over time.
            BuckWalking = (GameObject)Resources.Load("BuckRunning", typeof(GameObject));
            totalTime = 300f;
            NoOfDeer = 10;

        }
        else if (MenuManager.LevelNo == 8)
        {

            Player.transform.position = PlayerStartPoints[5].transform.position;
            Player.transform.rotation = PlayerStartPoints[5].transform.rotation;
            totalTime = 320f;
            BuckWalking = (GameObject)Resources.Load("BuckRunning", typeof(GameObject));
            NoOfDeer = 15;

        }
        else if (MenuManager.LevelNo == 9)
        {
            Player.transform.position = PlayerStartPoints[6].transform.position;
            Player.transform.rotation = PlayerStartPoints[6].transform.rotation;
            totalTime = 350f;
            BuckWalking = (GameObject)Resources.Load("BuckRunning", typeof(GameObject));
            NoOfDeer = 16;

        }
        else if (MenuManager.LevelNo == 10)
        {

            Player.transform.position = PlayerStartPoints[5].transform.position;
            Player.transform.rotation = PlayerStartPoints[5].transform.rotation;
            BuckWalking = (GameObject)Resources.Load("BuckRunning", typeof(GameObject));
            NoOfDeer = 20;
            totalTime = 350f;


        }
        // This counts objects tagged Enemy right after spawning and becomes the fixed total in the
        // remaining/total label.
        Deers = GameObject.FindGameObjectsWithTag("Enemy");
        totaldeer = Deers.Length;
        // Native ads are torn down only while the removeads preference is 0; the banner is hidden
        // in every case.
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            AdsManager.Instance.Nativealargedestroy();
            AdsManager.Instance.NativeaSmalldestroy();
        }


        AdsManager.Instance.HideBanner();


    }

    // Update is called once per frame
    void Update()
    {

        if (GO == false)
        {
            // A MusicOn value of "True" gives volume 1 and "False" gives 0; any other value,
            // including an unset key, leaves the volume unchanged.
            if (PlayerPrefs.GetString("MusicOn") == "True")
            {

                GetComponent<AudioSource>().volume = 1;
            }
            else if (PlayerPrefs.GetString("MusicOn") == "False")
            {

                GetComponent<AudioSource>().volume = 0;
            }
            if (GamePlay.activeInHierarchy)
            {
                // The countdown runs only while the gameplay panel is active, so pausing freezes
                // it; it stops once below zero, which may leave it slightly negative.
                if (totalTime >= 0)
                {

                    totalTime -= Time.deltaTime;

                }

                // For example, 75.4 seconds gives Minute 1 and Sec 15.4, shown as "01:15".
                float Minute = Mathf.Floor(totalTime / 60);
                float Sec = totalTime % 60;
                timeText.text = string.Format("{0:00}:{1:00}", Minute, Sec);
                // The alarm flag starts the looping alarm once per run below 10 seconds;
                // OnGameOver and OnComplet clear it so a rewarded retry can sound it again.
                if (totalTime < 10)
                {
                    timeText.color = Color.red;
                    if (alarm == false)
                    {
                        alarm = true;
                        audioSource.clip = Alarmsound;
                        audioSource.loop = true;
                        audioSource.Play();
                    }


                }

                Deers = GameObject.FindGameObjectsWithTag("Enemy");
                DeerRemain = Deers.Length;
            }
            if (MenuManager.LevelNo < 7)
            {


                // Levels below 7 are lost when time is up and any Enemy is left. count is raised
                // before OnGameOver so its parity test sees this loss.
                if (totalTime <= 0 && DeerRemain > 0)
                {
                    Player.gameObject.SetActive(false);
                    count++;
                    OnGameOver();

                }
                else if (totalTime > 0 && DeerRemain == 0)
                {

                    OnComplet();
                    if (MenuManager.LevelNo == 1)
                    {
                        PlayerPrefs.SetInt("L2", 1);
                    }
                    else if (MenuManager.LevelNo == 2)
                    {
                        PlayerPrefs.SetInt("L3", 1);
                    }
                    else if (MenuManager.LevelNo == 3)
                    {
                        PlayerPrefs.SetInt("L4", 1);

                    }
                    else if (MenuManager.LevelNo == 4)
                    {
                        PlayerPrefs.SetInt("L5", 1);

                    }
                    else if (MenuManager.LevelNo == 5)
                    {
                        PlayerPrefs.SetInt("L6", 1);

                    }
                    else if (MenuManager.LevelNo == 6)
                    {
                        PlayerPrefs.SetInt("L7", 1);

                    }
                    Player.gameObject.SetActive(false);

                }
                // Shows remaining and total deer, for example "(2/5)".
                totalDeerText.text = string.Format("({0:0}/{1:0})", DeerRemain, totaldeer);

            }
            else if (MenuManager.LevelNo >= 7)
            {
                // Timed spawning: counter adds frame time and a deer appears each time it passes 4
                // seconds. Spawns go on while deerspawned is at most NoOfDeer, so with NoOfDeer 10
                // one spawns at deerspawned 0 through 10.
                if (deerspawned <= NoOfDeer)
                {


                    float spawntime = 4;

                    counter = counter + Time.deltaTime;
                    if (spawntime < counter)
                    {
                        Instantiate(BuckWalking, spawnpoints[13].transform.position, spawnpoints[13].transform.rotation);
                        deerspawned++;

                        counter = 0;


                    }
                }
                // Time out with fewer kills than NoOfDeer is a loss; the win needs killed to equal
                // NoOfDeer exactly while time remains.
                if (totalTime <= 0 && killed < NoOfDeer)
                {
                    Player.gameObject.SetActive(false);
                    count++;
                    OnGameOver();

                }
                else if (totalTime > 0 && killed == NoOfDeer)
                {
                    OnComplet();
                    if (MenuManager.LevelNo == 6)
                    {
                        PlayerPrefs.SetInt("L7", 1);
                    }
                    else if (MenuManager.LevelNo == 7)
                    {
                        // Unlock keys L8 to L10 follow levels 7 to 9.
                        PlayerPrefs.SetInt("L8", 1);
                    }
                    else if (MenuManager.LevelNo == 8)
                    {
                        PlayerPrefs.SetInt("L9", 1);

                    }
                    else if (MenuManager.LevelNo == 9)
                    {
                        PlayerPrefs.SetInt("L10", 1);

                    }

                    Player.gameObject.SetActive(false);

                }
                // Here the label shows kills against the target, for example "(3/10)".
                totalDeerText.text = string.Format("({0:0}/{1:0})", killed, NoOfDeer);

            }
        }
    }
    /// <summary>
    /// Hiding GamePlay also halts the countdown and deer count in Update. Ads are requested only
    /// while togle is set, so pausing again before OnResume shows none.
    /// </summary>
    public void OnPause()
    {
        Loading.gameObject.SetActive(false);

        GamePlay.gameObject.SetActive(false);

        Pauseed.gameObject.SetActive(true);

        Complet.gameObject.SetActive(false);
        GameOver.gameObject.SetActive(false);
        Player.gameObject.SetActive(false);

        if (togle)
        {
            togle = false;
            if (PlayerPrefs.GetInt("removeads") == 0)
            {
                AdsManager.Instance.PauseAd_Unity_Heyzapp_admob_applovin_Startapp();
                AdsManager.Instance.nativeaddLarge();
                AdsManager.Instance.nativeaddsmall();

            }
        }
    }
    /// <summary>
    /// Re-arms togle so the next pause, loss or win can request ads again.
    /// </summary>
    public void OnResume()
    {
        togle = true;
        Loading.gameObject.SetActive(false);
        GamePlay.gameObject.SetActive(true);
        Player.gameObject.SetActive(true);
        Pauseed.gameObject.SetActive(false);
        Complet.gameObject.SetActive(false);
        GameOver.gameObject.SetActive(false);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            AdsManager.Instance.Nativealargedestroy();
        }
    }
    /// <summary>
    /// Switches back to the bird loop. Tracing count: the first loss makes it 1, odd, so the
    /// rewarded panel opens unless NotLoadRV is set; the second makes it 2, even, so the game-over
    /// panel opens.
    /// </summary>
    public void OnGameOver()
    {
        audioSource.clip = Birsound;
        audioSource.loop = true;
        audioSource.Play();
        alarm = false;
        GO = true;
        print(count % 2);
        if (count % 2 == 0 || NotLoadRV)
        {
            Loading.gameObject.SetActive(false);
            GamePlay.gameObject.SetActive(false);
            Pauseed.gameObject.SetActive(false);
            Complet.gameObject.SetActive(false);
            GameOver.gameObject.SetActive(true);
            Player.gameObject.SetActive(false);

            if (togle)
            {
                togle = false;
                if (PlayerPrefs.GetInt("removeads") == 0)
                {
                    AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
                    AdsManager.Instance.nativeaddLarge();

                }
            }
        }
        else
        {
            Loading.gameObject.SetActive(false);
            Pauseed.gameObject.SetActive(false);
            Complet.gameObject.SetActive(false);
            GameOver.gameObject.SetActive(false);
            Player.gameObject.SetActive(false);

            rewardedPanel.SetActive(true);


        }

    }
    /// <summary>
    /// Restores play with 32 seconds and clears GO so Update runs again; the timer text stays red
    /// and the alarm replays once time drops below 10. togle is re-armed for the next screen.
    /// </summary>
    public void Reward()
    {
        togle = true;

        Loading.gameObject.SetActive(false);
        Player.gameObject.SetActive(true);
        GamePlay.gameObject.SetActive(true);
        Pauseed.gameObject.SetActive(false);
        Complet.gameObject.SetActive(false);
        GameOver.gameObject.SetActive(false);
        rewardedPanel.SetActive(false);
        Rewardedtext.text = "Reward AA gya";
        totalTime = 32f;
        GO = false;
        timeText.color = Color.red;

        AdsManager.Instance.Nativealargedestroy();

    }
    /// <summary>
    /// Like OnGameOver it restores the bird loop, clears alarm and sets GO, then shows the
    /// completion panel and requests ads once through togle.
    /// </summary>
    public void OnComplet()
    {
        audioSource.clip = Birsound;
        audioSource.loop = true;
        audioSource.Play();
        alarm = false;
        GO = true;
        Loading.gameObject.SetActive(false);
        GamePlay.gameObject.SetActive(false);
        Pauseed.gameObject.SetActive(false);
        Complet.gameObject.SetActive(true);
        GameOver.gameObject.SetActive(false);
        Player.gameObject.SetActive(false);
        if (togle)
        {
            togle = false;
            if (PlayerPrefs.GetInt("removeads") == 0)
            {
                Rewardedtext.text = "ads se pehlay";
                AdsManager.Instance.nativeaddLarge();

                Rewardedtext.text = "native large";
                AdsManager.Instance.CompleteAd_Unity_Admob_Applovin_StartAppIntertitial();
                Rewardedtext.text = "after complte ad";

            }
        }
    }
    /// <summary>
    /// Shows the loading panel while the Inventory scene loads asynchronously; Menu does the same
    /// for the Menu scene.
    /// </summary>
    public void Inventory()
    {
        Loading.gameObject.SetActive(true);
        SceneManager.LoadSceneAsync("Inventory");
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            AdsManager.Instance.Nativealargedestroy();
        }
    }
    public void Menu()
    {
        Loading.gameObject.SetActive(true);
        SceneManager.LoadSceneAsync("Menu");
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            AdsManager.Instance.Nativealargedestroy();
        }
    }


    /// <summary>
    /// Shows the game-over panel directly and uses the same once-only ad path as the even-count
    /// branch of OnGameOver.
    /// </summary>
    public void Close()
    {
        Rewardedtext.text = "close button";
        networkPanel.SetActive(false);
        Loading.gameObject.SetActive(false);
        GamePlay.gameObject.SetActive(false);
        Pauseed.gameObject.SetActive(false);
        Complet.gameObject.SetActive(false);
        GameOver.gameObject.SetActive(true);
        Player.gameObject.SetActive(false);
        if (togle)
        {
            togle = false;
            if (PlayerPrefs.GetInt("removeads") == 0)
            {
                AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp();
                AdsManager.Instance.nativeaddLarge();

            }
        }
    }

    /// <summary>
    /// Opens a fixed store page; the next two methods do the same for other store pages.
    /// </summary>
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.deer.hunting.game");
    }
    public void LionHuner()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.lion.hunting.game");
    }
    public void SWATCommando()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.swat.shooter.game");
    }
    /// <summary>
    /// Reloads the active scene; static values such as count and MenuManager.LevelNo survive the
    /// reload.
    /// </summary>
    public void Restart()
    {
        Loading.gameObject.SetActive(true);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            AdsManager.Instance.Nativealargedestroy();
        }

    }
    /// <summary>
    /// Raises the static level number, stores its unlock key and sets nextMissionBool before
    /// loading.
    /// </summary>
    public void Next()
    {
        Loading.gameObject.SetActive(true);
        MenuManager.LevelNo++;
        PlayerPrefs.SetInt("L" + MenuManager.LevelNo, 1);

        nextMissionBool = true;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Application.LoadLevel(1);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
            AdsManager.Instance.Nativealargedestroy();
        }


    }
}
