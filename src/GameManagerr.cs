/*
 * Runs one timed driving level. Start reads the selected level number from levelsscript, moves the
 * car, the goal marker and the blinker to that level's points, sets the plane texture and turns on
 * that level's environment. Update counts the level time down, applies the sound preference,
 * handles Escape for pause, and decides win or loss. A win needs one second in total with the
 * wheels on the goal tags, or backwin.bw being true; it advances the static selection, raises the
 * saved unlock value and shows the win panel. A loss comes from gameover.gm or from the timer
 * passing zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameManagerr : MonoBehaviour
{
    /// <summary>
    /// Set by Next when leaving the matching scene; Start clears only islevell, so islevel2 and
    /// islevel3 stay set for the rest of the run.
    /// </summary>
    public static bool islevell;
    public static bool islevel2;
    public static bool islevel3;
    AudioSource[] audioSources;
	/// <summary>
	/// Guards the selection advance in Update so the static level number rises once per win, even
	/// though the win block runs every frame after the goal is reached.
	/// </summary>
	bool stop;
	

    public Text level1;
	public Text level2;
	public Text level3;
    
    /// <summary>
    /// gamewin and gamelose exclude each other: the win block runs only while gamelose is false,
    /// and the loss block acts only while gamewin is false.
    /// </summary>
    bool gamewin;
    bool gamelose;
    /// <summary>
    /// Makes the ShowadmobUnityStartapp call in the win or loss block happen at most once per scene
    /// load.
    /// </summary>
    bool adver;
	

	/// <summary>
	/// Wheels read by isonspot; all four must meet its tag rule in the same frame.
	/// </summary>
	public WheelCollider fr, fl, br, bl;
    public GameObject gamewinpanel,pausepanel,pausebutton,hud2,gameoverpanel,background;
   
	/// <summary>
	/// Environment, spawn, TimeOfLevel, winSpawn and mytexture are indexed by the one-based level
	/// selection minus one, so level 1 uses element 0 and each list needs an entry for every level.
	/// </summary>
	public List<GameObject> Environment = new List<GameObject>();

	public List<GameObject> spawn = new List<GameObject>();

	/// <summary>
	/// Seconds allowed per level; its Count also caps how far a win can advance the selection.
	/// </summary>
	public List<float> TimeOfLevel = new List<float>();

	public List<GameObject> winSpawn = new List<GameObject>();
	public List<Texture> mytexture = new List<Texture>();

	public GameObject plan;
	public GameObject blinker;
    
	public Text timer;
	public  Text timer2;
	public Text time3;
	public Text time4;
	

    /// <summary>
    /// Remaining seconds; it counts down by frame time while isgameover is false.
    /// </summary>
    float TempTimer;
    /// <summary>
    /// Seconds the car has spent on the goal, summed over frames; reaching 1 wins.
    /// </summary>
    float wintime;
  
    /// <summary>
    /// Chooses which tag isonspot demands from the rear wheels.
    /// </summary>
    public static bool IsReverseStage;
    

	/// <summary>
	/// Copies of the static selections taken in Start, so the unlock step after a win still uses
	/// the level just played after the static value has been advanced.
	/// </summary>
	int levelselection1;
	int levelselection2;
	int levelselection3;

   public GameObject car;
   public GameObject winplace;
    
   
   public GameObject ReverseCollider;
   bool back;
   /// <summary>
   /// When true, Start hides ReverseCollider.
   /// </summary>
   public static bool IsForwardStage;

   public GameObject backk;
   public GameObject forwardd;
   public GameObject upgear;
   public GameObject downgear;
   
   
  
    

    /// <summary>
    /// ispause tracks an open pause panel; notpausee stops Escape from pausing once the level has
    /// ended.
    /// </summary>
    bool ispause;
    bool notpausee;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;



    /// <summary>
    /// Stops the countdown; it is set on win, on loss and on pause.
    /// </summary>
    bool isgameover;

  

    void Start()
    {

		stop = false;
	
       gamewin = false;
        gamelose = false;
       notpausee = false;
        islevell=false;
        ispause=false;
        isgameover = false;
        // Clears the shared static end flags so a win or loss from an earlier scene does not end
        // this one at once.
        backwin.bw = false;
        gameover.gm = false;
        // Starts with the same gear display that backword sets.
        upgear.SetActive(true);
        downgear.SetActive(false);
        backk.SetActive(false);
        forwardd.SetActive(true);
        
        if (IsForwardStage == true)
        {
            ReverseCollider.SetActive(false);
        }

        adver = false;
        // Undoes a zero timeScale left by Pause when the scene is reloaded or left from the pause
        // panel.
        Time.timeScale = 1.0f;
	 
	   levelselection1 = levelsscript.selectlevel1;
	  levelselection2 = levelsscript.selectlevel2;
	  levelselection3 = levelsscript.selectlevel3;
		
		// Each scene name uses its own selection; for example selection 3 in level2 reads
		// TimeOfLevel[2], spawn[2], winSpawn[2] and mytexture[2].
		if(Application.loadedLevelName == "level1"){
		
		TempTimer =TimeOfLevel[levelselection1 -1];
		car.transform.position= spawn[levelselection1-1].transform.position ;
		car.transform.rotation = spawn[levelselection1-1].transform.rotation;
		winplace.transform.position  = winSpawn[levelselection1-1].transform.position;
		winplace.transform.rotation = winSpawn[levelselection1-1].transform.rotation;
		plan.GetComponent<MeshRenderer> ().material.mainTexture = mytexture[levelselection1 -1];
		// The blinker sits on the same point and rotation as the goal.
		blinker.transform.position = winSpawn[levelselection1-1].transform.position;
		blinker.transform.rotation = winSpawn[levelselection1 -1].transform.rotation;
		Environment[levelselection1-1].SetActive(true);
		}
		else if(Application.loadedLevelName == "level2"){
			
			TempTimer =TimeOfLevel[levelselection2 -1];
			car.transform.position= spawn[levelselection2 -1].transform.position ;
			car.transform.rotation = spawn[levelselection2 -1].transform.rotation;
			winplace.transform.position  = winSpawn[levelselection2 -1].transform.position;
			winplace.transform.rotation = winSpawn[levelselection2 -1].transform.rotation;
			plan.GetComponent<MeshRenderer> ().material.mainTexture = mytexture[levelselection2 -1];
			blinker.transform.position = winSpawn[levelselection2 -1].transform.position;
			blinker.transform.rotation = winSpawn[levelselection2 -1].transform.rotation;
			Environment[levelselection2 -1].SetActive(true);
		}
		else if(Application.loadedLevelName == "level3"){
			
			TempTimer =TimeOfLevel[levelselection3 -1];
			car.transform.position= spawn[levelselection3 -1].transform.position ;
			car.transform.rotation = spawn[levelselection3 -1].transform.rotation;
			winplace.transform.position  = winSpawn[levelselection3 -1].transform.position;
			winplace.transform.rotation = winSpawn[levelselection3 -1].transform.rotation;
			plan.GetComponent<MeshRenderer> ().material.mainTexture = mytexture[levelselection3 -1];
			blinker.transform.position = winSpawn[levelselection3 -1].transform.position;
			blinker.transform.rotation = winSpawn[levelselection3 -1].transform.rotation;
			Environment[levelselection3 -1].SetActive(true);
		
		}

		AdsManager.Instance.HideBanner ();
	}

   



    /// <summary>
    /// Reports whether the car rests on the goal. Each wheel passes if its ground hit has no
    /// collider or a collider tagged "fin"; on a reverse stage the rear wheels need "backwin"
    /// instead. All four must pass, so one wheel on any other tagged collider gives false.
    /// </summary>
    bool isonspot()
    {
      

        WheelHit frHit;
        fr.GetGroundHit(out frHit);
      

        WheelHit flHit;
        fl.GetGroundHit(out flHit);
 

        WheelHit brHit;
        br.GetGroundHit(out brHit);



        WheelHit blHit;
        bl.GetGroundHit(out blHit);



     

        if (!IsReverseStage )
        {
          
            
            if (frHit.collider == null || frHit.collider.tag == "fin")
            {
                if (flHit.collider == null || flHit.collider.tag == "fin")
                {
                    if (brHit.collider == null || brHit.collider.tag == "fin")
                    {
                        if (blHit.collider == null || blHit.collider.tag == "fin")
                        {
                            return true;
                        }
                    }
                }
            }

            return false;

            
           

        }
        else if(IsReverseStage )
        {

            fr.GetGroundHit(out frHit);
          

            fl.GetGroundHit(out flHit);
          

            br.GetGroundHit(out brHit);
           

            bl.GetGroundHit(out blHit);

          
            if (frHit.collider == null || frHit.collider.tag == "fin")
            {
                if (flHit.collider == null || flHit.collider.tag == "fin")
                {
                    if (brHit.collider == null || brHit.collider.tag == "backwin")
                    {
                        if (blHit.collider == null || blHit.collider.tag == "backwin")
                        {
                            return true;
                        }
                    }
                }
            }
            return false;

        }

        return false;

    }

    
    void Update()
    {
		// Applies the playsound preference every frame: 2 disables every AudioSource in the scene,
		// 0 enables them, and any other value leaves them as they are.
		if (PlayerPrefs.GetInt ("playsound") == 2) {
			audioSources  = (AudioSource[]) GameObject.FindObjectsOfType (typeof(AudioSource));
			foreach (AudioSource s in audioSources) {
				s.enabled = false;
			}
		} else if (PlayerPrefs.GetInt ("playsound") == 0) {
			audioSources  = (AudioSource[]) GameObject.FindObjectsOfType (typeof(AudioSource));
			foreach (AudioSource s in audioSources) {
				s.enabled = true ;
			}
		}
		// Shows whole remaining seconds as minutes and seconds; 125.7 becomes 125, shown as
		// "2:05".
		int intLevelTimer = (int)TempTimer;
		  string formatedLevelTimer = string.Format("{0}:{1:00}", intLevelTimer / 60, intLevelTimer % 60);
		timer.text = formatedLevelTimer;

		
		// Escape opens the pause panel only before the level ends, and closes it while paused.
		if (Input.GetKeyDown(KeyCode.Escape) && !ispause && !notpausee)
        {
			
            Pause();
          

        }
        else if ((Input.GetKeyDown(KeyCode.Escape)) && ispause )
        {
          
            Resume();
           
        }
        
        // The countdown halts while paused or after the level ends.
        if(!isgameover)
        TempTimer -= Time.deltaTime;

        

        if (isonspot())
        {
            wintime += Time.deltaTime;
          
        }


        // Once triggered this block runs every frame; stop, adver and the unlock comparison keep
        // its effects from repeating, and an earlier loss blocks it.
        if (wintime >= 1 || backwin.bw == true)
        {
            if (gamelose == false)
            {
                notpausee = true;
							if (Application.loadedLevelName == "level1") {
							
								if (stop == false) {
								
							
									// Advancing the static selection makes the next load of this
									// scene start the following level; after the last level it
									// stays on the last.
									if (levelsscript.selectlevel1 < TimeOfLevel.Count)
									levelsscript.selectlevel1 = levelsscript.selectlevel1 + 1;
									stop = true;
								}
								// Only raises the saved unlock value, never lowers it, so
								// replaying an earlier level keeps later unlocks.
								if(PlayerPrefs.GetInt("unlock1") < levelselection1){
									PlayerPrefs.SetInt("unlock1", levelselection1);
								}
							
							} else if (Application.loadedLevelName == "level2") {
										if (stop == false) {
									
											if (levelsscript.selectlevel2 < TimeOfLevel.Count)
											levelsscript.selectlevel2 = levelsscript.selectlevel2 + 1;
											stop = true;
										}
								if(PlayerPrefs.GetInt("unlock2") < levelselection2){
									PlayerPrefs.SetInt("unlock2", levelselection2);
								}
							
							} else if (Application.loadedLevelName == "level3") {
										if (stop == false) {
										
											if (levelsscript.selectlevel3 < TimeOfLevel.Count)
											levelsscript.selectlevel3 = levelsscript.selectlevel3 + 1;
											stop = true;
										}
								if(PlayerPrefs.GetInt("unlock3") < levelselection3){
									PlayerPrefs.SetInt("unlock3", levelselection3);
								}
							
							}
				gamewin = true;

				audioSources = (AudioSource[]) GameObject.FindObjectsOfType (typeof(AudioSource));
				foreach (AudioSource s in audioSources) {
					s.enabled = false ;
				}

				if (adver == false) {
					adver = true;
					AdsManager.Instance.ShowadmobUnityStartapp();
				}
				// Also stops the countdown, so the timer cannot reach the loss check afterwards.
				isgameover = true;
                gamewinpanel.SetActive(true);
               
				hud2.SetActive(false);
				background.SetActive(true);
            }
          
        }

        // Parsed as (gameover.gm and not won) or time below zero; the inner gamewin check keeps an
        // expired timer from turning a win into a loss.
        if (gameover.gm == true && gamewin == false || TempTimer < 0)
        {
			if (gamewin == false) {
				gamelose = true;
				notpausee = true;
				isgameover = true;
				gameoverpanel.SetActive (true);
				
				background.SetActive(true);
				if (adver == false) {
					adver = true;
					AdsManager.Instance.ShowadmobUnityStartapp();
				}
				
				hud2.SetActive(false);
		
				audioSources = (AudioSource[]) GameObject.FindObjectsOfType (typeof(AudioSource));
				foreach (AudioSource s in audioSources) {
					s.enabled = false ;
				}
			}
        }

    }


    /// <summary>
    /// Returns to the main menu scene, setting menuscript.showbound and the islevel flag for the
    /// scene just left; a scene with another name does nothing.
    /// </summary>
    public void Next()
    {
        if(Application.loadedLevelName == "level1")
        {
         menuscript.showbound= true;
         notpausee = false;
			Application.LoadLevel ("mainmenu");
           islevell = true;
        }
        else if(Application.loadedLevelName == "level2")
        {
         menuscript.showbound = true;
                 notpausee = false;
            Application.LoadLevel("mainmenu");
            islevel2 = true;
        }
        else if (Application.loadedLevelName == "level3")
        {
          menuscript.showbound = true;
                  notpausee = false;
            Application.LoadLevel("mainmenu");
            islevel3 = true;
        }
    }

    /// <summary>
    /// Reloads the current scene; its Start resets the flags and timeScale again.
    /// </summary>
    public void restart(){
		Application.LoadLevel (Application.loadedLevel);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// isgameover doubles as the countdown stop, and time stands still, so the car and the win
    /// and loss checks wait too. Resume clears both again.
    /// </summary>
    public void Pause()
    {
        ispause = true;
        Time.timeScale = 0.0f;
		
        hud2.SetActive(false);
        isgameover = true;
        pausepanel.SetActive(true);
        background.SetActive(true);
		AdsManager.Instance.ShowBannerAtTop ();
		AdsManager.Instance.ShowUnityAddAndAdmob ();


    }
    /// <summary>
    /// Restores the HUD, hides both panels and hides the banner that Pause showed.
    /// </summary>
    public void Resume()
    {
        ispause = false;
        Time.timeScale = 1.0f;
        hud2.SetActive(true );
        isgameover = false;
		pausepanel.SetActive (false);
		background.SetActive (false);
		AdsManager.Instance.HideBanner ();
       
		
    }
    /// <summary>
    /// Loads the scene at build index 0; unlike Next it sets no islevel flag or showbound.
    /// </summary>
    public void mainmenu()
    {
        Application.LoadLevel(0);
        menuscript.notquit = false;
        notpausee = false;
    }

    /// <summary>
    /// forward and backword swap which pair of gear objects is visible; only display objects
    /// change.
    /// </summary>
    public void forward()
    {
        backk.SetActive(true);
        forwardd.SetActive(false);
        upgear.SetActive(false);
        downgear.SetActive(true);

    }
    public void backword()
    {
        backk.SetActive(false);
        forwardd.SetActive(true);
        downgear.SetActive(false);
        upgear.SetActive(true);
    }
}
