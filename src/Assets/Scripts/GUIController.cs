/*
 * Runs the whole game flow from one object that survives scene loads. A numeric state picks which
 * immediate-mode screen OnGUI draws: 1 main menu, 2 campaign select, 3 level grid, 4 hangar, 5
 * battle HUD. Update maps Escape, arrow keys and touches onto the player's TankController.
 * Progress lives in PlayerPrefs under per-campaign keys and is mirrored in static fields that
 * setConst loads. The hangar spawns a display tank through loadTank; the battle state spawns a
 * fresh one once the scene has loaded, configures it from the upgrade levels, and when the level
 * ends writes earned cash and unlocks back to PlayerPrefs.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

	/// <summary>
	/// Current screen, 1 to 5 as listed above. Escape in Update steps back one screen; in state 5
	/// it toggles pause instead. BACK in OnGUI decrements it.
	/// </summary>
	int state = 1;
	
	/// <summary>
	/// Campaign buttons only react while their flag is true. Both flags are read from PlayerPrefs
	/// in setConst, and ussrUnlock is also set at runtime when the last Reich level is finished.
	/// </summary>
	bool reichUnlock;
	bool ussrUnlock;
	
	public GUIStyle styleRedButton;
	public GUIStyle styleButton;
	public GUIStyle textStyle;
		
	public Texture2D backgroundTex;
	public Texture2D textLogoTex;
	public Texture2D thirdReichTex;
	public Texture2D ussrTex;
	public Texture2D lockCampTex;
	public Texture2D lockCeilTex;
	public Texture2D ceilTex;
	public Texture2D panelTex;
	public Texture2D arrowLeftTex;
	public Texture2D arrowRightTex;
	public Texture2D arrowUpTex;
	public Texture2D arrowDownTex;
	public Texture2D fireTex;
	public Texture2D turretTex;
	public Texture2D gunTex;
	public Texture2D hullTex;
	public Texture2D fullStarTex;
	public Texture2D emptyStarTex;
	public Texture2D upgradePanelTex;
	public Texture2D loadingTex;
	public Texture2D progresTex;
	public Texture2D rofTex;
	public Texture2D lvlProgresTex;
	public Texture2D pauseTex;
	public Texture2D endgameTex;
	public Texture2D restartTex;
	public Texture2D alphaBackTex;
	
	GameObject tank;
	
	/// <summary>
	/// Per-campaign balances. They are loaded in setConst, spent by buySomesing and credited when a
	/// battle ends, and each change is written to the matching PlayerPrefs key.
	/// </summary>
	static int reichUSD;
	static int ussrUSD;
	
	/// <summary>
	/// Campaign is 1 or 2, level is 1 to 15, and selectedTank is 1 to 7. The initial values are
	/// replaced as soon as the player picks a campaign and a level.
	/// </summary>
	static int campaighn = 2, level = 15, selectedTank = 1;
	
	/// <summary>
	/// Tank index remembered per campaign. It is copied into selectedTank when that campaign is
	/// chosen and moved together with it by the hangar arrows.
	/// </summary>
	static int reichSelectTank, ussrSelectTank;
	
	/// <summary>
	/// Number of tanks owned per campaign. A tank whose index is greater than this count is locked.
	/// </summary>
	static int reichTankUnlock, ussrTankUnlock;
	
	/// <summary>
	/// Time of the last failed purchase. The warning shows while this is within 2 seconds of
	/// Time.time, so starting at -5 keeps it hidden at launch.
	/// </summary>
	float notMoneyTime = -5;
	
	/// <summary>
	/// Set only when the battle tank is taken over in state 5. The touch handling in Update skips
	/// every touch while it is null.
	/// </summary>
	TankController tc;
	/// <summary>
	/// Switches the hangar's lower area between the star summary and the upgrade purchase panel. It
	/// is cleared when a battle starts.
	/// </summary>
	bool openedUpgrade;
	
	/// <summary>
	/// Found and cached on the first battle HUD frame. Its z position is the 100% mark of the level
	/// progress bar.
	/// </summary>
	Transform finish;
	
	/// <summary>
	/// isPause and isGameOver gate the HUD and overlay panels. unlockStatus selects the end panel:
	/// 0 means the tank was destroyed, 1 a new level was unlocked, 2 the USSR campaign was
	/// unlocked, 3 final victory, 4 a level that was already passed was finished again. cash is the
	/// money earned in the current battle.
	/// </summary>
	public bool isPause;
	public bool isGameOver;
	public int unlockStatus;
	public int cash;
	
	/// <summary>
	/// Holds the first controller created. A later copy, for example from reloading the first
	/// scene, destroys itself in Start.
	/// </summary>
	static GUIController instance;
	
	AudioSource  clickSource;
	public AudioClip clickAudio;
	
	AudioSource allertSource;
	public AudioClip allertAudio;
	
	AudioSource musicSource;
	public AudioClip musicAudio;
	
	AudioSource compSource;
	public AudioClip compAudio;
	
	/// <summary>
	/// Screen areas of the battle controls. They are recorded in GUI coordinates while the HUD is
	/// drawn and read in Update for touch hit tests. They keep their last values while paused or
	/// after the level ends.
	/// </summary>
	Rect lrect;
	Rect rrect;
	Rect urect;
	Rect drect;
	Rect grect;

	/// <summary>
	/// Shows the rating popup on the hangar screen. It is raised at level end when level is 4, and
	/// cleared by either popup button.
	/// </summary>
	bool isRateAp;
	
	/// <summary>
	/// Keeps a single instance. Each AudioSource is added only when its clip is assigned in the
	/// inspector. setConst then loads the saved progress.
	/// </summary>
	void Start(){
		if(instance != null){
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		if(musicAudio != null){
			musicSource = gameObject.AddComponent<AudioSource>();
			musicSource.clip = musicAudio;
			musicSource.playOnAwake = false;
			musicSource.loop = true;
			musicSource.volume = 0.6f;
			musicSource.Play();
		}
		if(clickAudio != null){
			clickSource = gameObject.AddComponent<AudioSource>();
			clickSource.clip = clickAudio;
			clickSource.playOnAwake = false;
		}
		if(compAudio != null){
			compSource = gameObject.AddComponent<AudioSource>();
			compSource.clip = compAudio;
			compSource.playOnAwake = false;
		}
		if(allertAudio != null){
			allertSource = gameObject.AddComponent<AudioSource>();
			allertSource.clip = allertAudio;
			allertSource.playOnAwake = false;
		}
		// Keeps this object, its fields and its audio across every Application.LoadLevel call
		// below.
		DontDestroyOnLoad(this.gameObject);
		setConst();
	}

	/// <summary>
	/// Plays the level-complete sound. It is called once when the tank passes the finish.
	/// </summary>
	public void playComp(){
		compSource.Play();
	}
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so 0 here means "never set". First run seeds
	/// 1 for: Reich unlocked, level 1 open in both campaigns, tank 1 selected and tank 1 owned.
	/// ussrUnlock and both balances are not seeded and stay 0. The method also runs after "Reset
	/// all" to rebuild the statics.
	/// </summary>
	void setConst(){
		
		if(PlayerPrefs.GetInt("reichUnlock") == 0){
			PlayerPrefs.SetInt("reichUnlock", 1);
		}
		
		// Convert.ToBoolean maps any nonzero int to true.
		reichUnlock = System.Convert.ToBoolean(PlayerPrefs.GetInt("reichUnlock"));
		ussrUnlock = System.Convert.ToBoolean(PlayerPrefs.GetInt("ussrUnlock"));
		
		// Only the Reich key is tested, but both keys are seeded together, so a missing reichL
		// stands in for both.
		if(PlayerPrefs.GetInt("reichL") == 0){
			PlayerPrefs.SetInt("reichL", 1);
			PlayerPrefs.SetInt("ussrL", 1);
		}
		
		if(PlayerPrefs.GetInt("reichSelectTank") == 0){
			PlayerPrefs.SetInt("reichSelectTank", 1);
			PlayerPrefs.SetInt("ussrSelectTank", 1);
		}
		
		reichSelectTank = PlayerPrefs.GetInt("reichSelectTank");
		ussrSelectTank = PlayerPrefs.GetInt("ussrSelectTank");
		
		if(PlayerPrefs.GetInt("reichTankUnlock") == 0){
			PlayerPrefs.SetInt("reichTankUnlock", 1);
			PlayerPrefs.SetInt("ussrTankUnlock", 1);
		}
		reichTankUnlock = PlayerPrefs.GetInt("reichTankUnlock");
		ussrTankUnlock = PlayerPrefs.GetInt("ussrTankUnlock");
		
		reichUSD = PlayerPrefs.GetInt("reichUSD");
		ussrUSD = PlayerPrefs.GetInt("ussrUSD");
		
		// Flushes the seeded defaults to storage at once.
		PlayerPrefs.Save();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Escape walks back one screen: 4 to 3, 3 to 2, 2 to 1, and quits from the menu. In battle
		// it flips pause instead.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(state == 1){
				
				Application.Quit();
			}
			else if(state == 2){
				state = 1;
			}
			else if(state == 3){
				state = 2;
			}
			else if(state == 4){
				state = 3;
			}
			else if(state == 5){
				if(isPause)
					isPause = false;
				else isPause = true;
				// Scale 0 freezes the game clock and physics while Update keeps polling input. The
				// engine sound is restarted on resume because the pause panel stops it every GUI
				// pass.
				Time.timeScale = isPause ? 0 : 1;
				if(!isPause)
					tc.engineSource.Play();
			}
		}
		
		// Once any touch holds an aim arrow this frame, later touches that miss both aim arrows
		// leave the aim as it is instead of zeroing it.
		bool aimed = false;
		foreach(Touch t in Input.touches){
			
			Debug.Log(lrect);
			Debug.Log(t.position);
			
			if(tc == null)
				continue;
			
			// Rects are in GUI space with y down, touches in screen space with y up, so y is
			// flipped against Screen.height. Example: at height 1080 a rect spanning y 900 to 1060
			// accepts touch y between 20 and 180. Only Stationary touches drive movement and Ended
			// touches stop it, so a touch in the Moved phase changes nothing.
			if((t.position.x > lrect.xMin) && (t.position.x < lrect.xMax) && 
			   (t.position.y < (Screen.height - lrect.yMin)) && (t.position.y > (Screen.height - lrect.yMax)) && (t.phase == TouchPhase.Stationary)){ 
				tc.accelerate = -1;
			}
			else if((t.position.x > rrect.xMin) && (t.position.x < rrect.xMax) && 
				    (t.position.y < (Screen.height - rrect.yMin)) && (t.position.y > (Screen.height - rrect.yMax)) && (t.phase == TouchPhase.Stationary)){ 
				tc.accelerate = 1;
			}
			else if((t.position.x > lrect.xMin) && (t.position.x < lrect.xMax) && 
				    (t.position.y < (Screen.height - lrect.yMin)) && (t.position.y > (Screen.height - lrect.yMax)) && (t.phase == TouchPhase.Ended)){ 
				tc.accelerate = 0;
			}
			else if((t.position.x > rrect.xMin) && (t.position.x < rrect.xMax) && 
				    (t.position.y < (Screen.height - rrect.yMin)) && (t.position.y > (Screen.height - rrect.yMax)) && (t.phase == TouchPhase.Ended)){ 
				tc.accelerate = 0;
			}
			
			// Aiming uses the same flipped hit test. Up sets 1 and down sets -1, and a stationary
			// touch on either marks the frame as aimed.
			if((t.position.x > urect.xMin) && (t.position.x < urect.xMax) && 
			   (t.position.y < (Screen.height - urect.yMin)) && (t.position.y > (Screen.height - urect.yMax)) && (t.phase == TouchPhase.Stationary)){ 
				tc.aiming = 1;
				aimed = true;
			}
			else if((t.position.x > drect.xMin) && (t.position.x < drect.xMax) && 
				    (t.position.y < (Screen.height - drect.yMin)) && (t.position.y > (Screen.height - drect.yMax)) && (t.phase == TouchPhase.Stationary)){ 
				tc.aiming = -1;
				aimed = true;
			}
			else if(!aimed){
				tc.aiming = 0;
			}
			
			// Firing happens on release over the fire button, and only when the reload fraction
			// computed in OnGUI has reached 1.
			if((t.position.x > grect.xMin) && (t.position.x < grect.xMax) && 
			   (t.position.y < (Screen.height - grect.yMin)) && (t.position.y > (Screen.height - grect.yMax)) && (t.phase == TouchPhase.Ended)){
				if(tc != null && progRep >= 1){
					tc.Fire();
				}
			}
		}
		
		// Keys act only on press and release edges, so a held key keeps its value until released.
		// Releasing either arrow of a pair zeros that axis.
		if(tc != null){
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				tc.accelerate = -1;
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow)){
				tc.accelerate = 1;
			}
			else if(Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)){
				tc.accelerate = 0;
			}
			
			if(Input.GetKeyDown(KeyCode.DownArrow)){
				tc.aiming = -1;
			}
			else if(Input.GetKeyDown(KeyCode.UpArrow)){
				tc.aiming = 1;
			}
			else if(Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow)){
				tc.aiming = 0;
			}
			
			// Space fires under the same full-reload condition as the touch button.
			if(Input.GetKeyDown(KeyCode.Space) && tc != null && progRep >= 1){
				tc.Fire();
			}
		}	
		
		
	}
	
	/// <summary>
	/// Reload fraction from 0 to 1. It is written by the battle HUD in OnGUI and read by Update, so
	/// input sees the value from the last GUI pass. It stays 0 before the first battle, which
	/// blocks firing.
	/// </summary>
	float progRep;

	/// <summary>
	/// Time of the last GUI pass during a scene load. It keeps the loading image up for one more
	/// second after the load ends.
	/// </summary>
	float loadingTime;
	
	/// <summary>
	/// Each state block draws its own screen and handles its own clicks. A block that changes state
	/// can let a later block draw in the same pass, for example picking a level in state 3 reaches
	/// the state 4 block at once. Sizes are texture or reference pixels times Constants.screenKoef.
	/// </summary>
	void OnGUI () {
		Rect rect;
		
		if(state == 1 || state == 2 || state == 3){
			// Fits a 16:9 image to the screen height and centres it. Example: at 2400x1080 it is
			// about 1920 wide with x near 240, so it overflows both sides on narrower screens.
			rect = new Rect((Screen.width - Screen.height*1.7777f) / 2, 0, Screen.height*1.7777f, Screen.height);
			GUI.DrawTexture(rect, backgroundTex);
		}
		
		if(state == 1){
			
			rect  = new Rect((Screen.width-textLogoTex.width*Constants.screenKoef) / 2, Screen.height*0.22222222f, textLogoTex.width*Constants.screenKoef, textLogoTex.height*Constants.screenKoef);
			GUI.DrawTexture(rect, textLogoTex);
			rect  = new Rect((Screen.width-styleRedButton.normal.background.width*Constants.screenKoef) / 2, Screen.height*0.6018519f, styleRedButton.normal.background.width*Constants.screenKoef, styleRedButton.normal.background.height*Constants.screenKoef);
			styleRedButton.fontSize = (int)(48 * Constants.screenKoef);
			if(GUI.Button(rect, "PLAY", styleRedButton)){
				clickSource.Play();
				state = 2;
			}			
			rect  = new Rect((Screen.width-styleRedButton.normal.background.width*Constants.screenKoef) / 2, Screen.height*0.712963f, styleRedButton.normal.background.width*Constants.screenKoef, styleRedButton.normal.background.height*Constants.screenKoef);
			styleRedButton.fontSize = (int)(48 * Constants.screenKoef);
			if(GUI.Button(rect, "EXIT", styleRedButton)){
				Application.Quit();
			}
			rect  = new Rect(70*Constants.screenKoef, Screen.height*0.712963f, styleRedButton.normal.background.width*Constants.screenKoef, styleRedButton.normal.background.height*Constants.screenKoef);
			styleRedButton.fontSize = (int)(48 * Constants.screenKoef);
			// Wipes every saved key, then setConst re-seeds the first-run defaults and reloads the
			// static copies.
			if(GUI.Button(rect, "Reset all", styleButton)){
				PlayerPrefs.DeleteAll();
				setConst();
			}
		}
		
		if(state == 2){
			rect  = new Rect((Screen.width-1080*Constants.screenKoef) / 2, Screen.height*0.20925926f, 1080*Constants.screenKoef, 120*Constants.screenKoef);
			textStyle.fontSize = (int)(110 * Constants.screenKoef);
			GUI.Label(rect, "SELECT CAMPAIGHN", textStyle);
			rect  = new Rect(Screen.width/2 - 450*Constants.screenKoef, Screen.height*0.39259258f, thirdReichTex.width*Constants.screenKoef, thirdReichTex.height*Constants.screenKoef);
			textStyle.fontSize = (int)(110 * Constants.screenKoef);
			// An empty style, so the flag texture is drawn with no button background.
			GUIStyle campButton = new GUIStyle();
			// The button call comes first so the flag is drawn even when the campaign is locked;
			// the click is then ignored.
			if(GUI.Button(rect, thirdReichTex, campButton) && reichUnlock){
				clickSource.Play();
				campaighn = 1;
				selectedTank = reichSelectTank;
				state = 3;
			} 
			// Centres the lock over the flag. After this, rect is the lock rect when locked and
			// the flag rect otherwise, and the name label below is placed from whichever it is.
			if(!reichUnlock){
				rect  = new Rect(rect.x + (rect.width-lockCampTex.width*Constants.screenKoef) / 2, rect.y + (rect.height-lockCampTex.height*Constants.screenKoef) / 2, lockCampTex.width*Constants.screenKoef, lockCampTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, lockCampTex);
			}
			rect  = new Rect( rect.x + (rect.width-370*Constants.screenKoef) / 2, rect.y + (rect.height+320*Constants.screenKoef) / 2, 370*Constants.screenKoef, 80*Constants.screenKoef);
			textStyle.alignment = TextAnchor.MiddleLeft;
			textStyle.fontSize = (int)(72 * Constants.screenKoef);
			GUI.Label(rect, "GERMANY", textStyle);
			
			rect  = new Rect(Screen.width/2 + 138*Constants.screenKoef, Screen.height*0.39259258f, ussrTex.width*Constants.screenKoef, ussrTex.height*Constants.screenKoef);
			textStyle.fontSize = (int)(110 * Constants.screenKoef);
			if(GUI.Button(rect, ussrTex, campButton) && ussrUnlock){
				clickSource.Play();
				campaighn = 2;
				selectedTank = ussrSelectTank;
				state = 3;
			} 
			if(!ussrUnlock){
				rect  = new Rect(rect.x + (rect.width-lockCampTex.width*Constants.screenKoef) / 2, rect.y + (rect.height-lockCampTex.height*Constants.screenKoef) / 2, lockCampTex.width*Constants.screenKoef, lockCampTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, lockCampTex);
			}
			rect  = new Rect( rect.x + (rect.width-193*Constants.screenKoef) / 2, rect.y + (rect.height+320*Constants.screenKoef) / 2, 193*Constants.screenKoef, 80*Constants.screenKoef);
			textStyle.alignment = TextAnchor.MiddleLeft;
			textStyle.fontSize = (int)(72 * Constants.screenKoef);
			GUI.Label(rect, "USSR", textStyle);	
		}
		
		if(state == 3){
			rect  = new Rect((Screen.width-740*Constants.screenKoef) / 2, Screen.height*0.18518518f, 740*Constants.screenKoef, 120*Constants.screenKoef);
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.fontSize = (int)(110 * Constants.screenKoef);
			GUI.Label(rect, "SELECT LEVEL", textStyle);
			// A copy of styleButton, so the cell background and font size do not leak into the
			// shared style.
			GUIStyle ceil = new GUIStyle(styleButton);
			ceil.normal.background = ceilTex;
			ceil.stretchWidth = false;
			ceil.fontSize = (int)(90 * Constants.screenKoef);
			
			rect = new Rect(0, 0, ceilTex.width*Constants.screenKoef, ceilTex.height*Constants.screenKoef);
			
			int counter = 0;
			
			string levelKey;
			
			if(campaighn == 1)
				levelKey = "reichL";
			else levelKey = "ussrL";
			
			// Highest level opened in this campaign. Cells 1 to this value are clickable.
			int levelCount = PlayerPrefs.GetInt(levelKey);
			
			// Three rows of five cells give levels 1 to 15, counted row by row. Row i sits at (316
			// + 214i)/1080 of the screen height: about 29%, 49% and 69%.
			for(int i = 0; i < 3; i ++){
				rect.y = Screen.height*((316 + 214*i)/1080f);
				for(int j = 0; j < 5; j++){
					counter++;
					// Columns step by the cell width plus 129 reference pixels, and the whole row
					// is centred using 512 as the total gap width.
					rect.x = (Screen.width - (512 + ceilTex.width*5)*Constants.screenKoef) /2 + (ceilTex.width + 129) * j*Constants.screenKoef;
					if(levelCount >= counter){
				   		if(GUI.Button(rect, counter.ToString(), ceil)){
							clickSource.Play();
							
							level = counter;
							
							// Spawns the hangar model for the remembered tank before switching to
							// the hangar screen.
							loadTank();
							
							state = 4;
						}
					}
					else{
						// A locked cell is drawn as a button with a lock image, and its click
						// result is ignored.
						GUI.Button(rect, lockCeilTex, ceil);	
					}
				}					
			}
		}
		
		if(state == 4){
			// Scene loads remove the spawned model, so coming back to the hangar from battle
			// spawns it again here.
			if(tank == null)
				loadTank();
			
			rect  = new Rect((Screen.width-panelTex.width*Constants.screenKoef) / 2,0, panelTex.width*Constants.screenKoef, panelTex.height*Constants.screenKoef);
			GUI.DrawTexture(rect, panelTex);
			
			// BATTLE is offered only for an owned tank.
			if(!isTankLocked()){
				rect = new Rect((Screen.width - styleRedButton.normal.background.width*Constants.screenKoef) / 2, 40*Constants.screenKoef, styleRedButton.normal.background.width*Constants.screenKoef, styleRedButton.normal.background.height*Constants.screenKoef);
				styleRedButton.fontSize = (int)(48 * Constants.screenKoef);
				if(GUI.Button(rect, "BATTLE", styleRedButton)){
					// Music stops and the "level" scene is queued. The hangar model is destroyed,
					// and the state 5 block waits for the load to finish before spawning the
					// battle tank.
					musicSource.Stop();
					clickSource.Play();
					openedUpgrade = false;
					Application.LoadLevel("level");
					state = 5;
					Destroy(tank);
				}	
			}
			
			rect  = new Rect(Screen.width/4 - 250*Constants.screenKoef + 75*Constants.screenKoef, 30*Constants.screenKoef, 500*Constants.screenKoef, 80*Constants.screenKoef);
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.fontSize = (int)(80 * Constants.screenKoef);
			GUI.Label(rect, getTankName(), textStyle);
			
			rect  = new Rect(Screen.width/4 - 250*Constants.screenKoef + 75*Constants.screenKoef, 105*Constants.screenKoef, 500*Constants.screenKoef, 80*Constants.screenKoef);
			GUIStyle moneyStyle = new GUIStyle(textStyle);
			moneyStyle.alignment = TextAnchor.MiddleCenter;
			moneyStyle.fontSize = (int)(60 * Constants.screenKoef);
			moneyStyle.normal.textColor = new Color(166/255f, 33/255f, 33/255f);
			GUI.Label(rect, getMoneyFormat(), moneyStyle);
			
			rect  = new Rect(Screen.width/4*3 - 300*Constants.screenKoef, 5*Constants.screenKoef, 300*Constants.screenKoef, 60*Constants.screenKoef);
			GUIStyle nameStyle = new GUIStyle(textStyle);
			nameStyle.alignment = TextAnchor.MiddleRight;
			nameStyle.fontSize = (int)(60 * Constants.screenKoef);
			nameStyle.normal.textColor = Color.white;
			// The three rows show damage, rate of fire and HP, read from the tank tables at the
			// current upgrade level of gun, turret and hull.
			GUI.Label(rect, getTankEqStat(1).ToString(), nameStyle);
			rect  = new Rect(Screen.width/4*3 - 300*Constants.screenKoef, 65*Constants.screenKoef, 300*Constants.screenKoef, 60*Constants.screenKoef);
			GUI.Label(rect, getTankEqStat(2).ToString(), nameStyle);
			rect  = new Rect(Screen.width/4*3 - 300*Constants.screenKoef, 125*Constants.screenKoef, 300*Constants.screenKoef, 60*Constants.screenKoef);
			GUI.Label(rect, getTankEqStat(3).ToString(), nameStyle);
			
			rect  = new Rect(Screen.width/4*3 + 20*Constants.screenKoef, 5*Constants.screenKoef, 300*Constants.screenKoef, 60*Constants.screenKoef);
			GUIStyle paramStyle = new GUIStyle(textStyle);
			paramStyle.alignment = TextAnchor.MiddleLeft;
			paramStyle.fontSize = (int)(60 * Constants.screenKoef);
			paramStyle.normal.textColor = textStyle.normal.textColor;
			GUI.Label(rect, "Damage", paramStyle);
			rect  = new Rect(Screen.width/4*3 + 20*Constants.screenKoef, 65*Constants.screenKoef, 300*Constants.screenKoef, 60*Constants.screenKoef);
			GUI.Label(rect, "Rate of Fire", paramStyle);
			rect  = new Rect(Screen.width/4*3 + 20*Constants.screenKoef, 125*Constants.screenKoef, 300*Constants.screenKoef, 60*Constants.screenKoef);
			GUI.Label(rect, "HP", paramStyle);
			
			
			// Star summary: each equipment level from 0 to 3 shows as three stars, and star k is
			// full when the level exceeds k-1. Example: level 2 gives two full stars and one
			// empty.
			if(!isTankLocked() && !openedUpgrade){
				rect = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2, Screen.height - 282*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
				styleButton.fontSize = (int)(42 * Constants.screenKoef);
				if(GUI.Button(rect, "UPGRADE", styleButton)){
					clickSource.Play();
					openedUpgrade = true;
				}
				
				// Equipment indices used throughout: 1 gun, 2 turret, 3 hull. They match the stat
				// order shown above.
				int gun = getTankEqLvl(1);
				int turret = getTankEqLvl(2);
				int hull = getTankEqLvl(3);
				
				Rect starRect = new Rect();
				starRect.width = fullStarTex.width*Constants.screenKoef;
				starRect.height = fullStarTex.height*Constants.screenKoef;
				
				// The turret icon is centred, the gun icon is shifted left by one icon width plus
				// 39, and the hull icon right by the same amount.
				rect  = new Rect((Screen.width-gunTex.width*Constants.screenKoef) / 2 - (gunTex.width + 39)*Constants.screenKoef,Screen.height - 170*Constants.screenKoef, gunTex.width*Constants.screenKoef, gunTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, gunTex);
				starRect.x = rect.x + 16*Constants.screenKoef;
				starRect.y = rect.y + 108*Constants.screenKoef;
				if(gun > 0){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 60*Constants.screenKoef;
				if(gun > 1){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 104*Constants.screenKoef;
				if(gun > 2){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				
				rect  = new Rect((Screen.width-turretTex.width*Constants.screenKoef) / 2,Screen.height - 170*Constants.screenKoef, turretTex.width*Constants.screenKoef, turretTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, turretTex);
				starRect.x = rect.x + 16*Constants.screenKoef;
				starRect.y = rect.y + 108*Constants.screenKoef;
				if(turret > 0){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 60*Constants.screenKoef;
				if(turret > 1){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 104*Constants.screenKoef;
				if(turret > 2){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				
				rect  = new Rect((Screen.width-hullTex.width*Constants.screenKoef) / 2 + (39+gunTex.width)*Constants.screenKoef,Screen.height - 170*Constants.screenKoef, hullTex.width*Constants.screenKoef, hullTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, hullTex);
				starRect.x = rect.x + 16*Constants.screenKoef;
				starRect.y = rect.y + 108*Constants.screenKoef;
				if(hull > 0){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 60*Constants.screenKoef;
				if(hull > 1){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 104*Constants.screenKoef;
				if(hull > 2){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				
			}
			
			// Purchase panel. Each button is drawn only while its part is below level 3.
			if(!isTankLocked() && openedUpgrade){
				rect  = new Rect((Screen.width-upgradePanelTex.width*Constants.screenKoef) / 2,Screen.height - (upgradePanelTex.height + 25)*Constants.screenKoef, upgradePanelTex.width*Constants.screenKoef, upgradePanelTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, upgradePanelTex);
				
				rect = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2, Screen.height - 148*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
				styleButton.fontSize = (int)(42 * Constants.screenKoef);
				if(GUI.Button(rect, "OK", styleButton)){
					clickSource.Play();
					openedUpgrade = false;
				}
				
				rect = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2 - (styleButton.normal.background.width+95)*Constants.screenKoef, Screen.height - 290*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
				styleButton.fontSize = (int)(42 * Constants.screenKoef);
				// Short-circuit order matters: the button is drawn only below level 3, and
				// buySomesing runs only after a click and deducts the money before the level key
				// is raised. The price is indexed by the current level, so buying at level 0 costs
				// gunPrice[0] and the next offer is gunPrice[1].
				if(getTankEqLvl(1) < 3 && GUI.Button(rect, getMoneyFormat(getTankEqPrice(1)), styleButton) && buySomesing(getTankEqPrice(1))){
					clickSource.Play();
					string str;
					if(campaighn == 1)
						str = "reich";
					else str = "ussr";
					// The key joins the campaign prefix, the tank index and the equipment index,
					// for example "reich21" for Reich tank 2's gun. buySomesing does not save, so
					// this Save also persists the new balance.
					PlayerPrefs.SetInt(str + selectedTank.ToString() + 1.ToString(), PlayerPrefs.GetInt(str + selectedTank.ToString() + 1.ToString()) + 1);
					PlayerPrefs.Save();
				}	
				
				rect = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2, Screen.height - 290*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
				styleButton.fontSize = (int)(42 * Constants.screenKoef);
				if(getTankEqLvl(2) < 3 && GUI.Button(rect, getMoneyFormat(getTankEqPrice(2)), styleButton) && buySomesing(getTankEqPrice(2))){
					clickSource.Play();
					string str;
					if(campaighn == 1)
						str = "reich";
					else str = "ussr";
					PlayerPrefs.SetInt(str + selectedTank.ToString() +2.ToString(), PlayerPrefs.GetInt(str + selectedTank.ToString() +2.ToString()) + 1);
					PlayerPrefs.Save();
				}	
				
				rect = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2 + (styleButton.normal.background.width+95)*Constants.screenKoef, Screen.height - 290*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
				styleButton.fontSize = (int)(42 * Constants.screenKoef);
				if(getTankEqLvl(3) < 3 && GUI.Button(rect, getMoneyFormat(getTankEqPrice(3)), styleButton) && buySomesing(getTankEqPrice(3))){
					clickSource.Play();
					string str;
					if(campaighn == 1)
						str = "reich";
					else str = "ussr";
					PlayerPrefs.SetInt(str + selectedTank.ToString() +3.ToString(), PlayerPrefs.GetInt(str + selectedTank.ToString() +3.ToString()) + 1);
					PlayerPrefs.Save();
				}
				
				int gun = getTankEqLvl(1);
				int turret = getTankEqLvl(2);
				int hull = getTankEqLvl(3);
				
				Rect starRect = new Rect();
				starRect.width = fullStarTex.width*Constants.screenKoef;
				starRect.height = fullStarTex.height*Constants.screenKoef;
				
				rect  = new Rect((Screen.width-gunTex.width*Constants.screenKoef) / 2 - (193 + gunTex.width)*Constants.screenKoef,Screen.height - 502*Constants.screenKoef, gunTex.width*Constants.screenKoef, gunTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, gunTex);
				starRect.x = rect.x + 16*Constants.screenKoef;
				starRect.y = rect.y + 108*Constants.screenKoef;
				if(gun > 0){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 60*Constants.screenKoef;
				if(gun > 1){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 104*Constants.screenKoef;
				if(gun > 2){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				
				rect  = new Rect((Screen.width-turretTex.width*Constants.screenKoef) / 2,Screen.height - 502*Constants.screenKoef, turretTex.width*Constants.screenKoef, turretTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, turretTex);
				starRect.x = rect.x + 16*Constants.screenKoef;
				starRect.y = rect.y + 108*Constants.screenKoef;
				if(turret > 0){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 60*Constants.screenKoef;
				if(turret > 1){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 104*Constants.screenKoef;
				if(turret > 2){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				
				rect  = new Rect((Screen.width-hullTex.width*Constants.screenKoef) / 2 + (193 + gunTex.width)*Constants.screenKoef,Screen.height - 502*Constants.screenKoef, hullTex.width*Constants.screenKoef, hullTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, hullTex);
				starRect.x = rect.x + 16*Constants.screenKoef;
				starRect.y = rect.y + 108*Constants.screenKoef;
				if(hull > 0){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 60*Constants.screenKoef;
				if(hull > 1){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
				starRect.x = rect.x + 104*Constants.screenKoef;
				if(hull > 2){GUI.DrawTexture(starRect, fullStarTex);}
				else GUI.DrawTexture(starRect, emptyStarTex);
			}
			
			// A locked tank shows a lock, and shows a price button only when the purchase rules
			// allow it.
			if(isTankLocked()){
				
				rect  = new Rect((Screen.width-lockCampTex.width*Constants.screenKoef) / 2,360*Constants.screenKoef, lockCampTex.width*Constants.screenKoef, lockCampTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, lockCampTex);
				
				if(canBuyTank()){
					rect  = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2, 674*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
					styleButton.fontSize = (int)(42 * Constants.screenKoef);
					// Paying raises the owned count, so the selected tank is no longer locked on
					// the next pass and the BATTLE and UPGRADE controls appear.
					if(GUI.Button(rect, getMoneyFormat(getTankPrice()), styleButton) && buySomesing(getTankPrice())){
						clickSource.Play();
						if(campaighn == 1){
							reichTankUnlock++;
							PlayerPrefs.SetInt("reichTankUnlock", reichTankUnlock);
						}
						else{
							ussrTankUnlock++;
							PlayerPrefs.SetInt("ussrTankUnlock", ussrTankUnlock);	
						}
						PlayerPrefs.Save();
					}	
				}
			}
			
			// The arrows are hidden while the upgrade panel is open, so the selection cannot
			// change under an open purchase.
			if(!openedUpgrade){
				GUIStyle arrow = new GUIStyle();
				// Left is hidden at tank 1 and right at tank 7, which keeps the index inside the
				// seven-entry tables. The per-campaign copy moves together with selectedTank, and
				// loadTank swaps the model.
				if(selectedTank > 1){
					arrow.normal.background = arrowLeftTex;
					rect  = new Rect(5*Constants.screenKoef,(Screen.height-arrowLeftTex.height*Constants.screenKoef) / 2, arrowLeftTex.width*Constants.screenKoef, arrowLeftTex.height*Constants.screenKoef);
					if(GUI.Button(rect, string.Empty, arrow)){
						clickSource.Play();
						if(campaighn == 1){
							reichSelectTank--;
							PlayerPrefs.SetInt("reichSelectTank", reichSelectTank);
						}
						else{
							ussrSelectTank--;
							PlayerPrefs.SetInt("ussrSelectTank", ussrSelectTank);	
						}
					
						selectedTank--;
						
						loadTank();
					}
				}
				if(selectedTank < 7){
					rect  = new Rect(Screen.width - (5+arrowRightTex.width)*Constants.screenKoef,(Screen.height-arrowLeftTex.height*Constants.screenKoef) / 2, arrowRightTex.width*Constants.screenKoef, arrowRightTex.height*Constants.screenKoef);
					arrow.normal.background = arrowRightTex;
					if(GUI.Button(rect, string.Empty, arrow)){
						clickSource.Play();
						if(campaighn == 1){
							reichSelectTank++;
							PlayerPrefs.SetInt("reichSelectTank", reichSelectTank);
						}
						else{
							ussrSelectTank++;
							PlayerPrefs.SetInt("ussrSelectTank", ussrSelectTank);	
						}
						
						selectedTank++;
						
						loadTank();
					}
				}
			}
			
			// Rating popup drawn over the hangar. Both buttons clear the flag, and "Rate Now" also
			// opens the store page.
			if(isRateAp){
				rect  = new Rect((Screen.width - 630*Constants.screenKoef) / 2,(Screen.height - 300*Constants.screenKoef) / 2, 630*Constants.screenKoef, 300*Constants.screenKoef);
				GUI.DrawTexture(rect, upgradePanelTex);
				Rect rateRect = new Rect(rect.x + 40*Constants.screenKoef, rect.y + rect.height - (styleRedButton.normal.background.height+15)*Constants.screenKoef, styleRedButton.normal.background.width*Constants.screenKoef, styleRedButton.normal.background.height*Constants.screenKoef);
				styleRedButton.fontSize = (int)(48 * Constants.screenKoef);
				if(GUI.Button(rateRect, "Don't Rate", styleButton)){
					isRateAp = false;
				}
				rateRect = new Rect(rect.x - 40*Constants.screenKoef + rect.width - styleRedButton.normal.background.width*Constants.screenKoef, rect.y + rect.height - (styleRedButton.normal.background.height+15)*Constants.screenKoef, styleRedButton.normal.background.width*Constants.screenKoef, styleRedButton.normal.background.height*Constants.screenKoef);
				GUIStyle like = new GUIStyle(styleButton);
				like.fontSize = (int)(48 * Constants.screenKoef);
				like.normal.textColor = Color.white;
				if(GUI.Button(rateRect, "Rate Now", like)){
					isRateAp = false;
					Application.OpenURL("market://details?id=com.GarreBex");
				}	
				rateRect  = new Rect(rect.x + 40*Constants.screenKoef,rect.y + 20*Constants.screenKoef, rect.width - 20*Constants.screenKoef*2, rect.height - 20*Constants.screenKoef*2);
				GUIStyle rateTextStyle = new GUIStyle(textStyle);
				rateTextStyle.fontSize = (int)(32 * Constants.screenKoef);
				rateTextStyle.alignment = TextAnchor.UpperLeft;
				rateTextStyle.normal.textColor = Color.white;
				string rateText = "Hey there,\n" +
					"We worked hard to make this game!\n" +
					"If you like our app, please consider\n" + 
					"rating it 5 stars.\n" +
					"Thank you! :)";
				GUI.Label(rateRect, rateText, rateTextStyle);
			}
			
			// The warning shows for 2 seconds after a failed purchase. Its alpha is (notMoneyTime
			// - (now - 2)) / 2: 1 at the failure, 0.5 one second later, 0 at two seconds.
			if(notMoneyTime >= Time.time - 2){
				rect  = new Rect((Screen.width-740*Constants.screenKoef) / 2, 200*Constants.screenKoef, 740*Constants.screenKoef, 120*Constants.screenKoef);
				GUIStyle notMoneyStyle = new GUIStyle(textStyle);
				notMoneyStyle.alignment = TextAnchor.MiddleCenter;
				notMoneyStyle.fontSize = (int)(64 * Constants.screenKoef);
				notMoneyStyle.normal.textColor = new Color(115/255f, 34/255f, 34/255f, (notMoneyTime -(Time.time - 2f)) / 2f);
				GUI.Label(rect, "NOT ENOUGH MONEY", notMoneyStyle);
			}
		}

		// Nothing in battle is drawn until the scene load finishes, so the tank is spawned into
		// the new scene.
		if(state == 5 && !Application.isLoadingLevel){
			
			if(tank == null)
				loadTank();
			
			// The rename marks the tank as configured. A freshly instantiated prefab carries a
			// different name, so this setup runs once per spawned tank, and it also zeroes the
			// battle cash.
			if(tank != null && tank.name != "MainTank"){
				cash = 0;
				tank.name = "MainTank";
				tc = tank.GetComponent(typeof(TankController)) as TankController;
				tc.inGame = true;
				tc.guiController = this;
				tc.isPlayerTank = true;
				
				// Combat stats come from the tank tables at the saved upgrade levels of the
				// selected tank.
				tc.damage = getTankEqStat(1);
				tc.rof = getTankEqStat(2);
				tc.maxHp = getTankEqStat(3);
				
				tc.hp = tc.maxHp;
				
				tank.transform.rotation = new Quaternion();
				
				// The scene's LevelController is given the chosen level and campaign.
				GameObject.Find("LevelController").GetComponent<LevelController>().InitLevel(level, campaighn);
				if(campaighn == 1)
					tc.ti = Constants.reichTanks[selectedTank - 1];
				else tc.ti = Constants.ussrTanks[selectedTank - 1];
				
				tc.engineSource.Play();
				tc.engineSource.loop = true;
				
				// rof is shots per minute, so this gives seconds between shots. Example: rof 20
				// gives 3 seconds.
				tc.shotTime = 60/(float)tc.rof;
			}
			
			GUIStyle arrow = new GUIStyle();
			arrow.normal.background = arrowLeftTex;
			
			if(!isPause && !isGameOver){
				rect  = new Rect((Screen.width-rofTex.width*Constants.screenKoef) / 2, Screen.height - (28 + rofTex.height)*Constants.screenKoef, rofTex.width*Constants.screenKoef, rofTex.height*Constants.screenKoef);	
				GUI.DrawTexture(rect, rofTex);
				
				// Elapsed time since the last shot over the reload time, capped at 1. Example:
				// lastFire 10, shotTime 3, Time.time 11.5 gives 0.5 and a half-filled bar.
				progRep = (Time.time - tc.lastFire)/ tc.shotTime;
				if(progRep > 1)
					progRep = 1;
				rect  = new Rect(rect.x + 2f*Constants.screenKoef,rect.y + 2f*Constants.screenKoef, (rect.width - 4f*Constants.screenKoef) * progRep, progresTex.height*Constants.screenKoef);	
				GUI.DrawTexture(rect, progresTex);
				
				rect  = new Rect((Screen.width-320*Constants.screenKoef) / 2, Screen.height - 126*Constants.screenKoef, 320*Constants.screenKoef, 60*Constants.screenKoef);
				GUIStyle reloadTextStyle = new GUIStyle(textStyle);
				reloadTextStyle.normal.textColor = new Color(29/255f, 26/255f, 20/255f);
				reloadTextStyle.fontSize = (int)(60 * Constants.screenKoef);
				GUI.Label(rect, "Reloading", reloadTextStyle);
				
				rect = new Rect(40 / 2 * Constants.screenKoef, 12 * Constants.screenKoef, Screen.width - 40 * Constants.screenKoef, lvlProgresTex.height * Constants.screenKoef);
				GUI.DrawTexture(rect, lvlProgresTex);
				
				if(finish == null)
					finish = GameObject.Find("finish").transform;
				
				// Level progress is the tank's z over the finish's z. Example: z 150 with the
				// finish at 600 gives 0.25. Values below 0 are clamped, and only a value above 1
				// ends the level.
				float prog = tank.transform.position.z / finish.position.z;
				
				if(prog < 0)
					prog = 0;
				
				// The end of level runs once, because isGameOver is set at once. Reich level 15
				// unlocks USSR (status 2), and USSR level 15 is the final victory (status 3). Any
				// other level opens the next one only when it is the highest opened (status 1, and
				// level advances); a replay gives status 4. The clock then freezes.
				if(prog > 1 && !isGameOver){
					playComp();
					
					isGameOver = true;
					
					if(campaighn == 1 && level == 15){
						unlockStatus = 2;
						PlayerPrefs.SetInt("ussrUnlock", 1);
						// setConst already seeds ussrL to 1, so this only raises a value below 1.
						if(PlayerPrefs.GetInt("ussrL") < 1){
							PlayerPrefs.SetInt("ussrL", 1);
						}
						ussrUnlock = true;
					}
					else if(level == 15){
						unlockStatus = 3;
					}
					else{
						unlockStatus = 1;
						if(campaighn == 1){
							if(PlayerPrefs.GetInt("reichL") == level){
								PlayerPrefs.SetInt("reichL", PlayerPrefs.GetInt("reichL") + 1);
								level++;
							}
							else unlockStatus = 4;
						}
						else{
							if(PlayerPrefs.GetInt("ussrL") == level){
								PlayerPrefs.SetInt("ussrL", PlayerPrefs.GetInt("ussrL") + 1);
								level++;
							}
							else unlockStatus = 4;
						}
					}
					Time.timeScale = 0;
				}
				rect = new Rect(rect.x + 2 * Constants.screenKoef, rect.y + 2 * Constants.screenKoef, (rect.width - 4 * Constants.screenKoef) * prog, progresTex.height * Constants.screenKoef);
				GUI.DrawTexture(rect, progresTex);

				// These rects are stored both for drawing and for the touch tests in Update.
				lrect = new Rect(20 * Constants.screenKoef, Screen.height - (arrowLeftTex.height + 20) * Constants.screenKoef, arrowLeftTex.width * Constants.screenKoef, arrowLeftTex.height * Constants.screenKoef);
				GUI.DrawTexture(lrect, arrowLeftTex);
				
				rrect = new Rect(lrect.x + (50+arrowRightTex.width) * Constants.screenKoef, Screen.height - (arrowLeftTex.height + 20) * Constants.screenKoef, arrowRightTex.width * Constants.screenKoef, arrowRightTex.height * Constants.screenKoef);
				GUI.DrawTexture(rrect, arrowRightTex);
				
				urect = new Rect(Screen.width - (arrowUpTex.width + 20) * Constants.screenKoef, Screen.height/2 - (arrowLeftTex.height + 25) * Constants.screenKoef, arrowUpTex.width * Constants.screenKoef, arrowUpTex.height * Constants.screenKoef);
				GUI.DrawTexture(urect, arrowUpTex);
				
				drect = new Rect(Screen.width - (arrowDownTex.width + 20) * Constants.screenKoef, Screen.height/2 + 20 * Constants.screenKoef, arrowDownTex.width * Constants.screenKoef, arrowDownTex.height * Constants.screenKoef);
				GUI.DrawTexture(drect, arrowDownTex);
				
				grect = new Rect(Screen.width - (fireTex.width + 20) * Constants.screenKoef, Screen.height - (arrowLeftTex.height + 20) * Constants.screenKoef, fireTex.width * Constants.screenKoef, fireTex.height * Constants.screenKoef);
				GUI.DrawTexture(grect, fireTex);
				
				rect = new Rect(Screen.width - (styleButton.normal.background.width + 22)* Constants.screenKoef, 46 * Constants.screenKoef, styleButton.normal.background.width * Constants.screenKoef, styleButton.normal.background.height * Constants.screenKoef);
				GUIStyle pause = new GUIStyle(styleButton);
				pause.fontSize = (int)(64 * Constants.screenKoef);
				// Pausing freezes the clock. The pause panel below then takes over until RESUME or
				// TO HANGAR.
				if(GUI.Button(rect, "II", pause)){
					isPause = true;
					Time.timeScale = 0;
				}
			}
			
			if(isPause || isGameOver){
				rect = new Rect(0, 0, Screen.width, Screen.height);
				GUI.DrawTexture(rect, alphaBackTex);
			}
			
			// The engine sound is stopped on every pass while paused, and RESUME or Escape starts
			// it again.
			if(isPause){
				tc.engineSource.Stop();
				rect  = new Rect((Screen.width - pauseTex.width*Constants.screenKoef) / 2,(Screen.height - pauseTex.height*Constants.screenKoef) / 2, pauseTex.width*Constants.screenKoef, pauseTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, pauseTex);
				Rect r  = new Rect((Screen.width - 320*Constants.screenKoef) / 2, rect.y+30*Constants.screenKoef, 320*Constants.screenKoef, 60*Constants.screenKoef);
				GUIStyle pauseText = new GUIStyle(textStyle);
				pauseText.fontSize = (int)(60 * Constants.screenKoef);
				GUI.Label(r, "PAUSE", pauseText);
				
				r = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2, rect.y+122*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
				styleButton.fontSize = (int)(42 * Constants.screenKoef);
				if(GUI.Button(r, "RESUME", styleButton)){
					tc.engineSource.Play();
					clickSource.Play();
					isPause = false;
					Time.timeScale = 1;
				}
				r = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2, rect.y+260*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
				styleButton.fontSize = (int)(38 * Constants.screenKoef);
				// Returns to the first scene with the hangar screen selected and the clock
				// restored. The music resumes because the battle start stopped it.
				if(GUI.Button(r, "TO HANGAR", styleButton)){
					musicSource.Play();
					clickSource.Play();
					isPause = false;
					state = 4;
					Time.timeScale = 1;
					Application.LoadLevel(0);
					
				}
			}

			// unlockStatus 0 shows the defeat panel. Values 1 to 4 come from the finish check
			// above and show the result panel with one OK button.
			if(isGameOver){
				tc.engineSource.Stop();
				rect  = new Rect((Screen.width - endgameTex.width*Constants.screenKoef) / 2, (Screen.height - endgameTex.height*Constants.screenKoef) / 2, endgameTex.width*Constants.screenKoef, endgameTex.height*Constants.screenKoef);
				GUI.DrawTexture(rect, endgameTex);
				

				
				if(unlockStatus == 0){
					Rect r  = new Rect((Screen.width - endgameTex.width*Constants.screenKoef) / 2, rect.y+30*Constants.screenKoef, endgameTex.width*Constants.screenKoef, 40*Constants.screenKoef);
					GUIStyle stile = new GUIStyle(textStyle);
					stile.fontSize = (int)(38 * Constants.screenKoef);
					GUI.Label(r, "Your tank is destroyed!", stile);
					
					r  = new Rect(rect.x+30*Constants.screenKoef, rect.y+260*Constants.screenKoef, restartTex.width*Constants.screenKoef, restartTex.height*Constants.screenKoef);
					GUIStyle res = new GUIStyle();
					// Restart banks the cash and reloads scene 1 with state still 5. After the
					// load, the tank is spawned and configured again, which zeroes the cash.
					if(GUI.Button(r, restartTex, res)){
						// Banking adds the battle cash to the campaign balance and saves, then
						// zeroes cash so a second click cannot count it twice. The same steps
						// repeat for each exit button.
						if(cash > 0){
							if(campaighn == 1){
								reichUSD += cash;
								PlayerPrefs.SetInt("reichUSD", reichUSD);
								PlayerPrefs.Save();
							}
							else{
								ussrUSD += cash;
								PlayerPrefs.SetInt("ussrUSD", ussrUSD);
								PlayerPrefs.Save();
							}
							cash = 0;
						}
						clickSource.Play();
						isGameOver = false;
						
						Application.LoadLevel(1);
					}
					
					r = new Rect(Screen.width/2 - 50*Constants.screenKoef, rect.y+260*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
					styleButton.fontSize = (int)(38 * Constants.screenKoef);
					if(GUI.Button(r, "TO HANGAR", styleButton)){
						if(cash > 0){
							if(campaighn == 1){
								reichUSD += cash;
								PlayerPrefs.SetInt("reichUSD", reichUSD);
								PlayerPrefs.Save();
							}
							else{
								ussrUSD += cash;
								PlayerPrefs.SetInt("ussrUSD", ussrUSD);
								PlayerPrefs.Save();
							}
							cash = 0;
						}
						musicSource.Play();
						clickSource.Play();
						isGameOver = false;
						state = 4;
						Application.LoadLevel(0);
					}
				}
				else if(unlockStatus > 0){
					
					// level has already advanced for status 1, so this fires after finishing level
					// 3 or replaying level 4. The popup itself is drawn on the hangar screen.
					if(level == 4){
						isRateAp = true;
					}
					
					Rect r = new Rect((Screen.width - styleButton.normal.background.width*Constants.screenKoef) / 2, rect.y+260*Constants.screenKoef, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
					if(GUI.Button(r, "OK", styleButton)){
						if(cash > 0){
							if(campaighn == 1){
								reichUSD += cash;
								PlayerPrefs.SetInt("reichUSD", reichUSD);
								PlayerPrefs.Save();
							}
							else{
								ussrUSD += cash;
								PlayerPrefs.SetInt("ussrUSD", ussrUSD);
								PlayerPrefs.Save();
							}
							cash = 0;
						}
						musicSource.Play();
						clickSource.Play();
						isGameOver = false;
						// The exit screen follows the result: level grid for a new or replayed
						// level, campaign select after unlocking USSR, and main menu after the
						// final victory.
						if(unlockStatus == 1 || unlockStatus == 4){
							state = 3;
						}
						if(unlockStatus == 2)
							state = 2;
						if(unlockStatus == 3)
							state = 1;
						Time.timeScale = 1;
						Application.LoadLevel(0);
					}
					
					r  = new Rect((Screen.width - endgameTex.width*Constants.screenKoef) / 2, rect.y+30*Constants.screenKoef, endgameTex.width*Constants.screenKoef, 40*Constants.screenKoef);
					GUIStyle congrate = new GUIStyle(textStyle);
					congrate.fontSize = (int)(42 * Constants.screenKoef);
					congrate.normal.textColor = new Color(183/255f, 155/255f, 70/255f);
					
					r  = new Rect((Screen.width - endgameTex.width*Constants.screenKoef) / 2, rect.y+70*Constants.screenKoef, endgameTex.width*Constants.screenKoef, 40*Constants.screenKoef);
					// cse is the header line drawn last. Status 1 and 2 keep "You unlock" and add
					// a second line, status 4 has a header only, and status 3 gets both a victory
					// line and its own header.
					string cse = "You unlock";
					if(unlockStatus == 1)
						GUI.Label(r, "new level!", congrate);
					else if(unlockStatus == 2)
						GUI.Label(r, "USSR campaighn!", congrate);
					else if(unlockStatus == 4)
						cse = "You compleate level!";
					else{
						GUI.Label(r, "This is a victory!", congrate);
						cse = "Congratulate!";
					}
					GUI.Label(new Rect((Screen.width - endgameTex.width*Constants.screenKoef) / 2, rect.y+30*Constants.screenKoef, endgameTex.width*Constants.screenKoef, 40*Constants.screenKoef), cse, congrate);
				}
				
				// The cash earned in this battle, formatted with thousands separators.
				Rect cashRect  = new Rect(Screen.width/2 - 210*Constants.screenKoef, Screen.height/2 - 64*Constants.screenKoef, 150*Constants.screenKoef, 70*Constants.screenKoef);
				GUIStyle casht = new GUIStyle(textStyle);
				casht.fontSize = (int)(55 * Constants.screenKoef);
				GUI.Label(cashRect, "Cash:", casht);
				cashRect  = new Rect(Screen.width/2 - 70*Constants.screenKoef, Screen.height/2 - 56*Constants.screenKoef, 300*Constants.screenKoef, 60*Constants.screenKoef);
				GUIStyle cashv = new GUIStyle(textStyle);
				cashv.fontSize = (int)(46 * Constants.screenKoef);
				cashv.normal.textColor = new Color(155/255f, 34/255f, 34/255f);
				GUI.Label(cashRect, getMoneyFormat(cash), cashv);
			}
		}

		// BACK steps one screen toward the menu. On the hangar it moves to the top edge so it
		// clears the panel.
		if(state == 2 || state == 3 || state == 4){
			rect  = new Rect(21*Constants.screenKoef, Screen.height*0.18796296f, styleButton.normal.background.width*Constants.screenKoef, styleButton.normal.background.height*Constants.screenKoef);
			if(state == 4)
				rect.y = 40 * Constants.screenKoef;
			styleButton.fontSize = (int)(48 * Constants.screenKoef);
			if(GUI.Button(rect, "BACK", styleButton)){
				clickSource.Play();
				state--;
			}
		}
		
		// The loading image covers everything while a scene loads and for one second after,
		// because loadingTime is refreshed on every pass during the load.
		if(Application.isLoadingLevel){
			loadingTime = Time.time;
			rect = new Rect((Screen.width - Screen.height*1.7777f) / 2, 0, Screen.height*1.7777f, Screen.height);
			GUI.DrawTexture(rect, loadingTex);
		}
		else if(Time.time - loadingTime < 1){
			rect = new Rect((Screen.width - Screen.height*1.7777f) / 2, 0, Screen.height*1.7777f, Screen.height);
			GUI.DrawTexture(rect, loadingTex);
		}
	}
	
	/// <summary>
	/// Removes the current tank-tagged object, then instantiates the prefab at Resources path
	/// "tanks/&lt;campaign&gt;/&lt;name&gt;/&lt;name&gt;", where the name comes from getTankName.
	/// The model is placed at height 3 and turned 210 degrees about the vertical axis.
	/// </summary>
	void loadTank(){
		
		tank = GameObject.FindWithTag("tank");
		
		if(tank != null)
			Destroy(tank);
		
		string loadStr = "tanks/";
		
		if(campaighn == 1)
			loadStr += "reich/";
		else loadStr += "ussr/";
		
		loadStr += getTankName() + "/" + getTankName();

		tank = (GameObject)Instantiate(Resources.Load(loadStr));
		tank.transform.position = new Vector3(0,3,0);
		tank.transform.Rotate(0, 210, 0);
	}

	/// <summary>
	/// Returns whether the current campaign's balance covers price. On success it deducts and
	/// stores the balance without saving, so the caller saves. On failure it plays the alert and
	/// stamps notMoneyTime for the warning. A balance equal to the price succeeds.
	/// </summary>
	bool buySomesing(int price){
		if(campaighn == 1){
			if(reichUSD >= price){
				reichUSD-=price;
				PlayerPrefs.SetInt("reichUSD", reichUSD);
				return true;
			}
			else{
				allertSource.Play();
				notMoneyTime = Time.time;
				return false;
			}
		}
		else{
			if(ussrUSD >= price){
				ussrUSD -= price;
				PlayerPrefs.SetInt("ussrUSD", ussrUSD);
				return true;
			}
			else{
				allertSource.Play();
				notMoneyTime = Time.time;
				return false;
			}
		}
	}
	
	/// <summary>
	/// Saved upgrade level of equipment eq for the selected tank. It is 0 until the first purchase,
	/// because the key does not exist yet.
	/// </summary>
	int getTankEqLvl(int eq){
		if(campaighn == 1){
			return PlayerPrefs.GetInt("reich" + selectedTank.ToString() + eq.ToString());
		}
		return PlayerPrefs.GetInt("ussr" + selectedTank.ToString() + eq.ToString());
	}
	
	/// <summary>
	/// Same lookup for any tank index. canBuyTank uses it to check the tank before the selected
	/// one.
	/// </summary>
	int getTankEqLvl(int eq, int tank){
		if(campaighn == 1){
			return PlayerPrefs.GetInt("reich" + tank.ToString() + eq.ToString());
		}
		return PlayerPrefs.GetInt("ussr" + tank.ToString() + eq.ToString());
	}
	
	/// <summary>
	/// Looks up the stat array of equipment eq at its current level, so each array needs an entry
	/// for every level from 0 to 3. An eq outside 1 to 3 returns 0.
	/// </summary>
	int getTankEqStat(int eq){
		if(campaighn == 1){
			switch(eq){
				case 1:
					return Constants.reichTanks[selectedTank-1].gun[PlayerPrefs.GetInt("reich" + selectedTank.ToString() + eq.ToString())];
				case 2:
					return Constants.reichTanks[selectedTank-1].turret[PlayerPrefs.GetInt("reich" + selectedTank.ToString() + eq.ToString())];
				case 3:
					return Constants.reichTanks[selectedTank-1].hull[PlayerPrefs.GetInt("reich" + selectedTank.ToString() + eq.ToString())];
			}
		}
		else{
			switch(eq){
				case 1:
					return Constants.ussrTanks[selectedTank-1].gun[PlayerPrefs.GetInt("ussr" + selectedTank.ToString() + eq.ToString())];
				case 2:
					return Constants.ussrTanks[selectedTank-1].turret[PlayerPrefs.GetInt("ussr" + selectedTank.ToString() + eq.ToString())];
				case 3:
					return Constants.ussrTanks[selectedTank-1].hull[PlayerPrefs.GetInt("ussr" + selectedTank.ToString() + eq.ToString())];
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Price of the next upgrade, indexed by the current level. Only levels 0 to 2 are ever priced,
	/// because the buttons are hidden at 3.
	/// </summary>
	int getTankEqPrice(int eq){
		if(campaighn == 1){
			switch(eq){
				case 1:
					return Constants.reichTanks[selectedTank-1].gunPrice[PlayerPrefs.GetInt("reich" + selectedTank.ToString() + eq.ToString())];
				case 2:
					return Constants.reichTanks[selectedTank-1].turretPrice[PlayerPrefs.GetInt("reich" + selectedTank.ToString() + eq.ToString())];
				case 3:
					return Constants.reichTanks[selectedTank-1].hullPrice[PlayerPrefs.GetInt("reich" + selectedTank.ToString() + eq.ToString())];
			}
		}
		else{
			switch(eq){
				case 1:
					return Constants.ussrTanks[selectedTank-1].gunPrice[PlayerPrefs.GetInt("ussr" + selectedTank.ToString() + eq.ToString())];
				case 2:
					return Constants.ussrTanks[selectedTank-1].turretPrice[PlayerPrefs.GetInt("ussr" + selectedTank.ToString() + eq.ToString())];
				case 3:
					return Constants.ussrTanks[selectedTank-1].hullPrice[PlayerPrefs.GetInt("ussr" + selectedTank.ToString() + eq.ToString())];
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The returned name is both the hangar label and the Resources folder and prefab name used by
	/// loadTank. An index outside 1 to 7 yields an empty string.
	/// </summary>
	string getTankName(){
		if(campaighn == 1){
			switch(selectedTank){
				case 1: return "Leichtraktor";
				case 2: return "Pz.35(t)";
				case 3: return "Pz.38(t)";
				case 4: return "Pz.III";
				case 5: return "Pz.IV";
				case 6: return "VK3601(H)";
				case 7: return "Tiger I";
			}
		}
		else{
			switch(selectedTank){
				case 1: return "MS-1";
				case 2: return "T-26";
				case 3: return "T-46-1";
				case 4: return "T-46-5";
				case 5: return "KV-1";
				case 6: return "KV-2";
				case 7: return "KV-3";
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// A tank can be bought only when it is the next one after the owned count and the previous
	/// tank has all three parts at level 3. Example: with 2 owned, tank 3 is buyable once tank 2
	/// has gun, turret and hull at 3.
	/// </summary>
	bool canBuyTank(){
		if(campaighn == 1){
			if(selectedTank == reichTankUnlock + 1 && getTankEqLvl(1, selectedTank-1) == 3 && getTankEqLvl(2, selectedTank-1) == 3 && getTankEqLvl(3, selectedTank-1) == 3)
				return true;
		}
		else{
			if(selectedTank == ussrTankUnlock + 1 && getTankEqLvl(1, selectedTank-1) == 3 && getTankEqLvl(2, selectedTank-1) == 3 && getTankEqLvl(3, selectedTank-1) == 3)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Tanks 1 up to the owned count of the current campaign are unlocked.
	/// </summary>
	bool isTankLocked(){
		if(campaighn == 1){
			if(selectedTank > reichTankUnlock)
				return true;
			return false;
		}
		else{
			if(selectedTank > ussrTankUnlock)
				return true;
			return false;
		}	
	}
	
	/// <summary>
	/// Purchase price of the selected tank from the current campaign's table.
	/// </summary>
	int getTankPrice(){
		if(campaighn == 1){
			return Constants.reichTanks[selectedTank - 1].price;
		}
		return Constants.ussrTanks[selectedTank - 1].price;
	}
	
	/// <summary>
	/// Peels three digits at a time from the right and prefixes a comma. Example: 1234567 leaves
	/// "1234" and ",567", then "1" and ",234,567", giving "$1,234,567". Values under 1000 come out
	/// as "$" plus the digits.
	/// </summary>
	string getMoneyFormat(int money){
		string f = string.Empty;
		string k = money.ToString();
		while(k.Length >= 4){
			f = k.Remove(0, k.Length - 3) + f;
			f = "," + f;
			k = k.Remove(k.Length - 3);
		}
		f = "$" + k + f;
		return f;
	}
	
	/// <summary>
	/// Same formatting, applied to the current campaign's balance.
	/// </summary>
	string getMoneyFormat(){
		int money;
		if(campaighn == 1)
			money = reichUSD;
		else money = ussrUSD;
		string f = string.Empty;
		string k = money.ToString();
		while(k.Length >= 4){
			f = k.Remove(0, k.Length - 3) + f;
			f = "," + f;
			k = k.Remove(k.Length - 3);
		}
		f = "$" + k + f;
		return f;
	}
}
