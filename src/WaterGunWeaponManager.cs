/*
 * Controls a water gun's reload animation and hot-water mode, and launches its shots. ReloadGun
 * sets a lead-in and starts pumping. Update then moves the pump up and down in alternating strokes
 * until times cycles are done. In rated-R mode a reload may turn on hot water, which fades in the
 * tank and gives each shot the hot flag and a link back to this manager. Shots weaken as ammo
 * falls below the threshold fraction, and the manager tracks the boss tint from hot hits.
 */
using UnityEngine;
using System.Collections;

public class WaterGunWeaponManager : GunWeaponManager
{
	public GameObject waterGunPump;
	public tk2dSprite hotWaterTank;
	public GameObject hotWaterCreatePS;
	public float chanceForHotWater = 0.5f;
	
	protected float pumpDelayTime;
	protected bool pumped;
	protected bool pumping;
	protected bool start_pump;
	/// <summary>
	/// Number of full up-and-down pump cycles per reload; times_cur counts finished down strokes.
	/// </summary>
	protected int times = 3;
	protected int times_cur;
	/// <summary>
	/// Lead-in seconds before pumping starts, taken off the reload time so the strokes fill the
	/// rest. With reload 4 s: (4 - 1) / 6 = 0.5 s per stroke.
	/// </summary>
	protected float setDelay = 1;
	protected float initialDelay;
	public AudioClip waterReload1;
	public AudioClip waterReload2;
	public float waterSpeed = 10;
	public GameObject waterGunIPADPS;
	private bool isHotWater;
	
	/// <summary>
	/// Shot strength factor: 1 at or above the threshold, else ammoRemain / (ammoCount ×
	/// threshold). Full 30 with 6 left gives 6 / 9 ≈ 0.67.
	/// </summary>
	private float ratio = 1.0f;
	
	protected float threshold = 0.3f;

	private Color COLOR_ORIGINAL = new Color(1,1,1,1f);

	private bool changingColor;
	private float lastHitTimeStamp;
	/// <summary>
	/// Makes the first rated-R reload at player level 5 or lower hot; any hot reload clears it.
	/// </summary>
	private bool HotWaterTutorial = true;

	protected override void Update () {
		base.Update();
		
		// Not pumped moves the pump up by pumpDist; pumped moves it back down and counts a cycle.
		// pumping blocks a new move until the stroke time has run out.
		if ( pumpDelayTime > 0.0f ) {	// Delay to Start Recursion Function
			
			if ( !pumping && !pumped ) {
				GHTool.MoveTo( waterGunPump, waterGunPump.transform.localPosition + new Vector3( 0, 1*pumpDist, 0 ), pumpDelayTime );
				pumping = true;	
				pumped = true;
				if(waterReload1)
					GHTool.PlaySound(waterReload1,theTransform.position);
			}
			else if( !pumping ){	// Auto Pump
				GHTool.MoveTo( waterGunPump,waterGunPump.transform.localPosition - new Vector3( 0, 1*pumpDist, 0 ), pumpDelayTime );
				pumping = true;	
				pumped = false;
				times_cur++;
				if(waterReload2)
					GHTool.PlaySound(waterReload2,theTransform.position);
			}
		
		}
	
		if(initialDelay > 0.0f)	{	// Teaser Time
			initialDelay -= Time.deltaTime;
		}
	
		// Start Recursion
		if ( initialDelay <= 0.0f && pumpDelayTime > 0.0f ) {
			// Stroke time only runs down once the lead-in has ended.
			pumpDelayTime -= Time.deltaTime;
		}
			
		// When a stroke ends, this sets the next stroke's length, or after times cycles resets the
		// count and stops pumping.
		if( start_pump && initialDelay <= 0.0f && pumpDelayTime <= 0.0f ) {	
		// If is Loading with Teaser Finished but Loading is not, Start Pump
			pumping = false;
			if ( times_cur < times ) {
				pumpDelayTime = (reloadTime[GetWeaponLevel()]-setDelay)/(times*2);
				
			} else if( times_cur >= times ) {
			//Reload Finished
				times_cur = 0;
				start_pump = false;
			}
		}
	}
	
	protected override void ReloadGun ()
	{
		initialDelay =setDelay;	
		start_pump = true;
		
		// Hot when rated-R and either the chance roll passes or the tutorial case applies. The
		// tank then fades in over 60% of the reload time.
		if((GameModel.IsRatedR() && UnityEngine.Random.value < chanceForHotWater) || (GameModel.IsRatedR() && HotWaterTutorial && GameModel.instance.playerInfo.level <= 5))
		{
			isHotWater = true;
			HotWaterTutorial = false;
			if(hotWaterTank!=null)
				GHTool.FadeTo(hotWaterTank.gameObject,1,reloadTime[GetWeaponLevel()]*0.6f);
		}
		else
		{
			isHotWater = false;

		}
		
		base.ReloadGun ();
	}
	
	public void PublicCreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		// Refilling first means this shot gets ratio 1.
		ammoRemain = ammoCount[GetWeaponLevel()];
		CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript weaponScript = null;
		int currentWeaponLevel = GetWeaponLevel ();
		GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon ( weaponPrefab );
		if ( weaponGO != null ) {
			weaponScript = weaponGO.GetComponent<WeaponScript>();
			weaponScript.InitWeaponScript ( iTouchedGO, muzzleTransform.position, ( WeaponLevel ) GetWeaponLevel () );
			
			// Only hot shots get the flag, the manager link and a hot-water effect parented to the
			// muzzle.
			if(isHotWater && weaponScript != null)
			{
				weaponScript.GetComponent<WaterGunWeaponScript>().isHotWater = isHotWater;
				weaponScript.GetComponent<WaterGunWeaponScript>().WaterGunManager = this.GetComponent<WaterGunWeaponManager>();
				GameObject waterGunHotPSGO = PlayScene.instance.InstantiateManagedGO ( hotWaterCreatePS, muzzleTransform.position, Quaternion.identity );
				if ( waterGunHotPSGO != null ) {
					waterGunHotPSGO.transform.parent = muzzleTransform;
				}
				
				
				
			}
			
			ratio = 1.0f;
			if(ammoRemain < (ammoCount[GetWeaponLevel()]*threshold) )
			{
				ratio = ammoRemain/(ammoCount[GetWeaponLevel()]*threshold);
			}
			
			Vector3 launchVector = iBeganPos - iEndedPos;
			launchVector.z = 0;
				
			if ( accuracyAngle[currentWeaponLevel] == 0 ) {
				LaunchWeapon ( weaponScript, launchVector, iLaunchForce, tapToAutoAim );
			}
			else {
				// Randomize angle to fit accuracy
				float randomAngle = Random.Range ( -accuracyAngle[currentWeaponLevel] * 0.5f, accuracyAngle[currentWeaponLevel] * 0.5f );
				launchVector = Quaternion.Euler ( 0, 0, randomAngle ) * launchVector;
				LaunchWeapon ( weaponScript, launchVector, iLaunchForce, tapToAutoAim );
			}
			
			GameObject loadingEffectGO = shotPSOnBulletCreationPrefab[currentWeaponLevel];
			if(GameModel.IsHudIPad() && waterGunIPADPS != null)
				loadingEffectGO = waterGunIPADPS;
			
			if ( loadingEffectGO != null ) {
				Vector3 effectPosition =  muzzleTransform.position;
				effectPosition.z = -0.7f;	// Move to in front of dude
				Quaternion effectRotation = Quaternion.LookRotation ( launchVector, new Vector3 ( 0, 0, 1 ) );
				// Zeroing x and y of the quaternion leaves only a turn about z, in the screen
				// plane.
				effectRotation.x = 0;
				effectRotation.y = 0;
				loadingEffectGO = ( PlayScene.instance.InstantiateManagedGO ( loadingEffectGO, effectPosition, effectRotation ) );
				Transform effectTransform = null;
				if ( loadingEffectGO != null ) {
					effectTransform = loadingEffectGO.transform;
				}
				if ( effectTransform != null ) {
					effectTransform.particleSystem.transform.Rotate(90,90,0);
					// Spray speed scales with ratio, and emission with ratio + 0.1: ratio 0.5
					// gives 0.6 times the prefab's rate.
					effectTransform.particleSystem.startSpeed = waterSpeed*ratio;
					effectTransform.particleSystem.emissionRate = effectTransform.particleSystem.emissionRate*(ratio+0.1f);
					
					if(currentWeaponLevel==1)
						effectTransform.Find("Pool").particleSystem.startSize = 0.1f;
					
				}
			}
			
			// The hot tank fades once ammo is below 20% of full: 30 full with 3 left gives alpha
			// 0.5.
			float tankAlpha =(ammoRemain / (ammoCount[GetWeaponLevel()]*0.2f));
			if(isHotWater && tankAlpha < 1)
			{			
				hotWaterTank.color = new Color(1,1,1,tankAlpha);
			}
		}
		
		return weaponScript;
	}
	
	protected override void LaunchWeapon ( WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim )
	{
		// Force is cut by the same ratio as the spray. ForceMode.Acceleration ignores the shot's
		// mass.
		iWeaponScript.rigidbody.AddForce ( iLaunchVector.normalized * iLaunchForce * ratio, ForceMode.Acceleration );
		Quaternion lookQ =  Quaternion.LookRotation ( iLaunchVector, new Vector3 ( 0, 0, -1 ) );
		lookQ.x = 0;
		lookQ.y = 0;
		iWeaponScript.transform.rotation = lookQ;
	}
	
	/// <summary>
	/// Checks once a second. After 3 s with no hot hit it tints the whole boss back over 0.5 s,
	/// clears changingColor and ends.
	/// </summary>
	protected IEnumerator ChangeColorBack(){
		changingColor = true;

		while(true){
			yield return new WaitForSeconds(1);

			if ( (Time.time - lastHitTimeStamp) > 3.0f ) {
				
				PlayScene.instance.GetBoss().changeEntireBossColour(COLOR_ORIGINAL, 0.5f, true);
				yield return new WaitForSeconds(0.5f);
				changingColor = false;
				
				break;
			}

			// If the head already shows the original colour, the flag is cleared so a new hot hit
			// can tint again, while this loop keeps waiting.
			if(PlayScene.instance.GetBoss().head.GetBodyPartSprite().color == COLOR_ORIGINAL){
				changingColor = false;
			}
		}
	}

	public void updateHitTimeStamp(){
		lastHitTimeStamp = Time.time;
	}

	public void changeColorBack () {

		StartCoroutine(ChangeColorBack());
	}

	public bool colorHasChanged() {

		return changingColor;
	}
}
