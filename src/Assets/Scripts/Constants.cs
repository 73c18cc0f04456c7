/*
 * Builds two static lookup tables of seven tank tiers each, and keeps a screen-scaling coefficient
 * up to date for other scripts to read. Start lets only one instance survive across scene loads.
 * It then derives each tier's gun, turret and hull stat ladders from two geometric series and a
 * fixed turret base, and pairs them with fixed price lists. Because the tables are static, they
 * stay null until the first instance's Start has run, and any code reading them earlier gets null.
 * getTankName maps a one-based tier and a campaign value to a display name, and Update recomputes
 * screenKoef every frame from the current aspect ratio.
 */
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// With this attribute Start and Update run in the editor as well as in play mode, so screenKoef
/// changes while the scene is being edited.
/// </summary>
[ExecuteInEditMode]
public class Constants : MonoBehaviour {

	/// <summary>
	/// Ratio of the screen height to a reference height. Start seeds it from 1080, and Update then
	/// replaces it every frame using an aspect-ratio ladder.
	/// </summary>
	public static float screenKoef;
	
	/// <summary>
	/// Index n-1 holds tier n for both tables, because getTankName and the first constructor
	/// argument count tiers from 1. Both tables are filled only inside Start.
	/// </summary>
	public static TankInfo[] reichTanks;
	public static TankInfo[] ussrTanks;
	
	/// <summary>
	/// The first instance whose Start runs; later instances see it set and remove themselves.
	/// </summary>
	private static Constants instance;
	void Start() 
	{
	    // A second copy, for example one from a reloaded scene, destroys its own GameObject before
	    // touching the statics, so the tables are built only once and are never replaced under
	    // readers.
	    if (instance != null)
	    {
	        Destroy(gameObject);
	        return;        
	    }

	    instance = this;
	    // Keeps the surviving instance alive across scene loads, so its Update keeps refreshing
	    // screenKoef after the scene changes.
	    DontDestroyOnLoad(this);
		
		// Seeds the value so it is set before the first Update runs; Update overwrites it from
		// then on.
		screenKoef = (float)Screen.height / 1080;
		
		reichTanks = new TankInfo[7];
		ussrTanks = new TankInfo[7];
		
		TankInfo temp;
		
		// Sets the spread between a gun or hull base value and its top value: the top is the base
		// times this factor, truncated toward zero.
		float xCo = 1.9f;
		
		// Growth factor between consecutive tiers for both series below.
		float co = 1.6f;
		
		// Hull series: 90, 144, 230.4, 368.64, about 589.8, 943.7 and 1509.9. Each tier's hull
		// base is its value truncated, for example 230 for tier 3.
		float mv1 = 90;
		float mv2 = mv1 * co;
		float mv3 = mv2 * co;
		float mv4 = mv3 * co;
		float mv5 = mv4 * co;
		float mv6 = mv5 * co;
		float mv7 = mv6 * co;
		
		// Weapon series: 30, 48, 76.8, 122.88, about 196.6, 314.6 and 503.3. It feeds the gun base
		// together with the turret base.
		float we1 = 30;
		float we2 = we1 * co;
		float we3 = we2 * co;
		float we4 = we3 * co;
		float we5 = we4 * co;
		float we6 = we5 * co;
		float we7 = we6 * co;
		
		//------------
		
		temp = new TankInfo(1, 1, 300);
		
		// Three prices per part, one entry fewer than the four stat values. Every tier uses the
		// same three numbers for gun, turret and hull.
		int[] price1 = new int[3];
		int[] price2 = new int[3];
		int[] price3 = new int[3];
		
		// Four stat values per part: the base at index 0, two intermediate steps, and the top at
		// index 3.
		int[] setmax1 = new int[4];
		int[] setmax2 = new int[4];
		int[] setmax3 = new int[4];
		
		price1[0] = 50;
		price1[1] = 150;
		price1[2] = 500;
		
		price2[0] = 50;
		price2[1] = 150;
		price2[2] = 500;
		
		price3[0] = 50;
		price3[1] = 150;
		price3[2] = 500;
		
		// The turret base is set directly and the top is twice the base. Index 1 adds a third of
		// the span using integer division, and index 2 adds two thirds through a double division
		// that is then truncated. With a base of 20 this gives 20, 26, 33, 40.
		setmax2[0] = 20;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		// The gun base depends on the turret base, so the turret must be filled first. The
		// division is in float because we1 is a float: 30 / 20 * 20 = 30. The top is then about
		// 1.9 times the base, and the two middle steps follow the same thirds rule as the turret.
		setmax1[0] = (int)((we1 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		// The hull base is the truncated hull-series value, 90 for tier 1, spread with the same
		// 1.9 factor and thirds rule as the gun.
		setmax3[0] = (int)mv1;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		// Slot 0 holds tier 1. The TankInfo constructor is given 1 as its second argument
		// throughout this table.
		reichTanks[0] = temp;
		
		///------
		
		temp = new TankInfo(2, 1, 1600);
		
		// New arrays are allocated for each tier, so every entry is handed its own arrays rather
		// than ones that the next tier's writes would overwrite.
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 500;
		price1[1] = 900;
		price1[2] = 1500;
		
		price2[0] = 500;
		price2[1] = 900;
		price2[2] = 1500;
		
		price3[0] = 500;
		price3[1] = 900;
		price3[2] = 1500;
		
		// A turret base of 26 gives 26, 34, 43, 52. The gun base is 48 / 26 * 20, about 36.9,
		// truncated to 36.
		setmax2[0] = 26;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we2 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		// Hull base for tier 2: 144.
		setmax3[0] = (int)mv2;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		reichTanks[1] = temp;
		
		///-------
		
		temp = new TankInfo(3, 1, 4800);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 1500;
		price1[1] = 2500;
		price1[2] = 4000;
		
		price2[0] = 1500;
		price2[1] = 2500;
		price2[2] = 4000;
		
		price3[0] = 1500;
		price3[1] = 2500;
		price3[2] = 4000;
		
		// A base of 30 gives 30, 40, 50, 60, since 30 / 1.5 is exactly 20. The gun base becomes
		// 76.8 / 30 * 20 = 51.2, truncated to 51.
		setmax2[0] = 30;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we3 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		// Hull base for tier 3: 230.
		setmax3[0] = (int)mv3;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		reichTanks[2] = temp;
		
		///-------
		
		temp = new TankInfo(4, 1, 12000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 4000;
		price1[1] = 5500;
		price1[2] = 8000;
		
		price2[0] = 4000;
		price2[1] = 5500;
		price2[2] = 8000;
		
		price3[0] = 4000;
		price3[1] = 5500;
		price3[2] = 8000;
		
		// The turret bases are not increasing from tier to tier: 16 is below tier 3's 30. This
		// gives 16, 21, 26, 32, and because the turret base is the divisor, the gun base jumps to
		// 122.88 / 16 * 20 = 153.6, truncated to 153.
		setmax2[0] = 16;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we4 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		// Hull base for tier 4: 368.
		setmax3[0] = (int)mv4;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		reichTanks[3] = temp;
		
		///-------
		
		temp = new TankInfo(5, 1, 24000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 8000;
		price1[1] = 14000;
		price1[2] = 20000;
		
		price2[0] = 8000;
		price2[1] = 14000;
		price2[2] = 20000;
		
		price3[0] = 8000;
		price3[1] = 14000;
		price3[2] = 20000;
		
		// A base of 18 gives 18, 24, 30, 36. The gun base is about 196.6 / 18 * 20, roughly 218.4,
		// truncated to 218.
		setmax2[0] = 18;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we5 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		// Hull base for tier 5: 589.
		setmax3[0] = (int)mv5;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		reichTanks[4] = temp;
		
		//--------
		
		temp = new TankInfo(6, 1, 60000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 20000;
		price1[1] = 28000;
		price1[2] = 40000;
		
		price2[0] = 20000;
		price2[1] = 28000;
		price2[2] = 40000;
		
		price3[0] = 20000;
		price3[1] = 28000;
		price3[2] = 40000;
		
		// A base of 17 gives 17, 22, 28, 34. The gun base is about 314.6 / 17 * 20, roughly 370.1,
		// truncated to 370.
		setmax2[0] = 17;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we6 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		// Hull base for tier 6: 943.
		setmax3[0] = (int)mv6;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		reichTanks[5] = temp;
		
		//--------
		
		temp = new TankInfo(7, 1, 120000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 40000;
		price1[1] = 58000;
		price1[2] = 80000;
		
		price2[0] = 40000;
		price2[1] = 58000;
		price2[2] = 80000;
		
		price3[0] = 40000;
		price3[1] = 58000;
		price3[2] = 80000;
		
		// A base of 16 again gives 16, 21, 26, 32. The gun base is about 503.3 / 16 * 20, roughly
		// 629.1, truncated to 629.
		setmax2[0] = 16;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we7 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	

		// Hull base for tier 7: 1509, the largest base in the table.
		setmax3[0] = (int)mv7;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		// The last slot, index 6, holds tier 7, filling all seven entries of reichTanks.
		reichTanks[6] = temp;
		
		//=========================
		
		temp = new TankInfo(1, 2, 300);
		
		// From here ussrTanks repeats the reichTanks numbers tier by tier. Only the second
		// constructor argument changes, from 1 to 2, which matches the campaign values getTankName
		// distinguishes. Each entry still gets newly allocated arrays, separate from the
		// reichTanks ones.
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 50;
		price1[1] = 150;
		price1[2] = 500;
		
		price2[0] = 50;
		price2[1] = 150;
		price2[2] = 500;
		
		price3[0] = 50;
		price3[1] = 150;
		price3[2] = 500;
		
		setmax2[0] = 20;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we1 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		setmax3[0] = (int)mv1;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		// Slot 0 of the second table, again holding tier 1.
		ussrTanks[0] = temp;
		
		///------
		
		temp = new TankInfo(2, 2, 1600);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 500;
		price1[1] = 900;
		price1[2] = 1500;
		
		price2[0] = 500;
		price2[1] = 900;
		price2[2] = 1500;
		
		price3[0] = 500;
		price3[1] = 900;
		price3[2] = 1500;
		
		setmax2[0] = 26;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we2 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		setmax3[0] = (int)mv2;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		ussrTanks[1] = temp;
		
		///-------
		
		temp = new TankInfo(3, 2, 4800);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 1500;
		price1[1] = 2500;
		price1[2] = 4000;
		
		price2[0] = 1500;
		price2[1] = 2500;
		price2[2] = 4000;
		
		price3[0] = 1500;
		price3[1] = 2500;
		price3[2] = 4000;
		
		setmax2[0] = 30;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we3 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		setmax3[0] = (int)mv3;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		ussrTanks[2] = temp;
		
		///-------
		
		temp = new TankInfo(4, 2, 12000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 4000;
		price1[1] = 5500;
		price1[2] = 8000;
		
		price2[0] = 4000;
		price2[1] = 5500;
		price2[2] = 8000;
		
		price3[0] = 4000;
		price3[1] = 5500;
		price3[2] = 8000;
		
		setmax2[0] = 16;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we4 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		setmax3[0] = (int)mv4;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		ussrTanks[3] = temp;
		
		///-------
		
		temp = new TankInfo(5, 2, 24000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 8000;
		price1[1] = 14000;
		price1[2] = 20000;
		
		price2[0] = 8000;
		price2[1] = 14000;
		price2[2] = 20000;
		
		price3[0] = 8000;
		price3[1] = 14000;
		price3[2] = 20000;
		
		setmax2[0] = 18;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we5 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		setmax3[0] = (int)mv5;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		ussrTanks[4] = temp;
		
		//--------
		
		temp = new TankInfo(6, 2, 60000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 20000;
		price1[1] = 28000;
		price1[2] = 40000;
		
		price2[0] = 20000;
		price2[1] = 28000;
		price2[2] = 40000;
		
		price3[0] = 20000;
		price3[1] = 28000;
		price3[2] = 40000;
		
		setmax2[0] = 17;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we6 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	
		
		setmax3[0] = (int)mv6;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		ussrTanks[5] = temp;
		
		//--------
		
		temp = new TankInfo(7, 2, 120000);
		
		price1 = new int[3];
		price2 = new int[3];
		price3 = new int[3];
		
		setmax1 = new int[4];
		setmax2 = new int[4];
		setmax3 = new int[4];
		
		price1[0] = 40000;
		price1[1] = 58000;
		price1[2] = 80000;
		
		price2[0] = 40000;
		price2[1] = 58000;
		price2[2] = 80000;
		
		price3[0] = 40000;
		price3[1] = 58000;
		price3[2] = 80000;
		
		setmax2[0] = 16;
		setmax2[3] = setmax2[0] * 2;
		setmax2[1] = setmax2[0] + (setmax2[3] - setmax2[0]) / 3;
		setmax2[2] = (int)(setmax2[0] + (setmax2[3] - setmax2[0]) / 1.5);
		
		setmax1[0] = (int)((we7 / setmax2[0])*20);
		setmax1[3] = (int)(setmax1[0]*xCo);
		setmax1[1] = setmax1[0] + (setmax1[3] - setmax1[0]) / 3;
		setmax1[2] = (int)(setmax1[0] + (setmax1[3] - setmax1[0]) / 1.5);	

		setmax3[0] = (int)mv7;
		setmax3[3] = (int)(setmax3[0]*xCo);
		setmax3[1] = setmax3[0] + (setmax3[3] - setmax3[0]) / 3;
		setmax3[2] = (int)(setmax3[0] + (setmax3[3] - setmax3[0]) / 1.5);
		
		temp.gunPrice = price1;
		temp.turretPrice = price2;
		temp.hullPrice = price3;
		
		temp.gun = setmax1;
		temp.turret = setmax2;
		temp.hull = setmax3;
		
		// Last slot of the second table. After this both tables are complete, and readers can
		// index them from 0 to 6.
		ussrTanks[6] = temp;
	}
	
	/// <summary>
	/// Returns a display name for a one-based tier, matching the first TankInfo constructor
	/// argument rather than the array index. For example, tier 4 in campaign 1 is the name stored
	/// for reichTanks[3].
	/// </summary>
	public static string getTankName (int selectedTank, int campaighn)
	{
		// Only a value of exactly 1 selects the first list; any other campaign value, including 0
		// or 3, falls through to the second list.
		if(campaighn == 1)
			switch (selectedTank)
			{
			case 1:
				return "Leichtraktor";
			case 2:
				return "Pz.35(t)";
			case 3:
				return "Pz.38(t)";
			case 4:
				return "Pz.III";
			case 5:
				return "Pz.IV";
			case 6:
				return "VK3601(H)";
			case 7:
				return "Tiger I";
			// Tiers outside 1 to 7 get an empty string instead of an error, so callers need to
			// check for it themselves.
			default:
				return "";
			}
		else
			switch (selectedTank)
			{
			case 1:
				return "MS-1";
			case 2:
				return "T-26";
			case 3:
				return "T-46-1";
			case 4:
				return "T-46-5";
			case 5:
				return "KV-1";
			case 6:
				return "KV-2";
			case 7:
				return "KV-3";
			default:
				return "";
			}
	}
	
	///================
	void Update() 
	{
		// Picks the reference height from the width-to-height ratio, checked from widest to
		// narrowest. Each narrower band adds 108 to the divisor, from 972 up to 1728, so narrower
		// screens get a smaller coefficient at the same height. For example, 2560 x 1080 (about
		// 2.37) gives 1080 / 972, about 1.11, while 1024 x 768 (about 1.33) fails the 1.36 test,
		// passes 1.27, and gives 768 / 1404, about 0.547.
		if ((float)Screen.width / (float)Screen.height > 1.7777778f)
			screenKoef = (float)Screen.height / 972;
		else if ((float)Screen.width / (float)Screen.height > 1.62f)
			screenKoef = (float)Screen.height / 1080;
		else if ((float)Screen.width / (float)Screen.height > 1.45f)
			screenKoef = (float)Screen.height / 1188;
		else if ((float)Screen.width / (float)Screen.height > 1.36f)
			screenKoef = (float)Screen.height / 1296;
		else if ((float)Screen.width / (float)Screen.height > 1.27f)
			screenKoef = (float)Screen.height / 1404;
		else if ((float)Screen.width / (float)Screen.height > 1.18f)
			screenKoef = (float)Screen.height / 1512;
		else if ((float)Screen.width / (float)Screen.height > 1.09f)
			screenKoef = (float)Screen.height / 1620;
		else
			screenKoef = (float)Screen.height / 1728;
	}
}
