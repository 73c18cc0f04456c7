/*
 * Drives one tank. Awake builds wheel colliders from a template and finds the HP anchor, gun and
 * muzzle; each frame, Update moves the gun and passes the accelerate input to UpdateWheels, which
 * sets motor torque and animates wheels, bones and track textures. Enemy tanks aim at the object
 * named MainTank and fire when their cooldown ends. OnTriggerEnter rolls penetration for incoming
 * Shell objects, subtracts HP, credits GUI cash for damage to enemies, and on death swaps
 * materials, frees the rigidbody and removes the wall. For enemies, LevelController fills ti, hp,
 * maxHp, rof, damage, shotTime, guiController, wall and inGame.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class TankController : MonoBehaviour
{

	/// <summary>
	/// Subtracted in CalculateWheelPosition so the wheel's rim, not its centre, rests on the ground
	/// hit point.
	/// </summary>
	public float                wheelRadius = 0.15f;
	/// <summary>
	/// How far below its start height a wheel hangs when its collider touches nothing.
	/// </summary>
	public float                suspensionOffset = 0.05f;
	/// <summary>
	/// Track texture scroll per wheel rpm; rpm 30 with 2.5 scrolls 1.25 texture lengths per second.
	/// </summary>
	public float                trackTextureSpeed = 2.5f;
	/// <summary>
	/// Full motor torque per wheel below speed 20; 48 percent of it from 20 up to 60; none at 60 or
	/// above.
	/// </summary>
	public float                forwardTorque = 500;
	public float                rotateOnMoveBrakeTorque = 400;
	public float                minOnStayStiffness = 0.06f;
	public float                minOnMoveStiffness = 0.05f;
	/// <summary>
	/// Applied when the drive input opposes the direction the wheel is already spinning.
	/// </summary>
	public float                maxBrakeTorque = 1000;
    public AudioClip            gunAudio;
    public AudioClip            engineAudio;
    public int                  deathForce;
    public GameObject           detonatorPrefab;
    public float                sizeDet;
    public Material             deathMaterial;
    public GameObject           shell;
    public float                shellSize = 1;
    public GameObject           wall;
    public int                  campaighn = 1;
    public int                  tankId = 1;
    public bool                 isPlayerTank;
    public int                  maxHp;
    public int                  hp;
    /// <summary>
    /// Shots per minute; LevelController turns it into shotTime = 60 / rof seconds.
    /// </summary>
    public int                  rof;
    public int                  damage;
    /// <summary>
    /// Drive input passed to UpdateWheels every frame; zero brakes with minBrakeTorque and its sign
    /// sets the torque direction.
    /// </summary>
    public float                accelerate;
	/// <summary>
	/// Gun pitch command: positive rotates the gun by negative local X, negative by positive X, and
	/// zero holds it; enemies set it each frame from the angle to their target.
	/// </summary>
	public float                aiming;
	/// <summary>
	/// Template object whose WheelCollider settings are copied onto every generated collider.
	/// </summary>
	public GameObject           wheelCollider;
    public GameObject           leftTrack;
	public Transform            COM;
	/// <summary>
	/// Upper wheels have no colliders; UpdateWheels gives each the spin angle of its track's first
	/// wheel.
	/// </summary>
	public Transform[]          leftTrackUpperWheels;
	public Transform[]          leftTrackWheels;
	public Transform[]          leftTrackBones;
	protected WheelData[]       leftTrackWheelData;
    public GameObject           rightTrack;
	public Transform[]          rightTrackUpperWheels;
	public Transform[]          rightTrackWheels;
	public Transform[]          rightTrackBones;
	protected WheelData[]       rightTrackWheelData;
	protected float             leftTrackTextureOffset;
	protected float             rightTrackTextureOffset;
	/// <summary>
	/// Brake torque held on every wheel while accelerate is zero.
	/// </summary>
	public float                minBrakeTorque;
    private Texture2D hpTex;
    private Texture2D hpProTex;
    private Texture2D hpProEnTex;
    /// <summary>
    /// Time of the last shot; the enemy cooldown in Update measures from here.
    /// </summary>
    public float lastFire = Time.time;
    /// <summary>
    /// Time of the last counted shell hit; further hits within 0.5 seconds do no damage.
    /// </summary>
    private float lastColide = Time.time;
    GameObject cam;
    public GUIController guiController;
    /// <summary>
    /// The child named HP that anchors the floating HP bar; Update keeps its z equal to the tank's.
    /// </summary>
    Transform HP3D;
    public Transform gun;
    /// <summary>
    /// Muzzle found at gun/Gun/gunPoint; shells spawn here, and its screen position gates firing
    /// and hit handling.
    /// </summary>
    Transform gunPoint;
    public bool inGame;
    public float shotTime;
    /// <summary>
    /// Object named MainTank; enemies aim at its gun and stop firing once its isDeath is set.
    /// </summary>
    private GameObject mainTank;
    private bool isDeath = false;
    public TankInfo ti;
    private AudioSource gunSource;
    public AudioSource engineSource;
    private AudioSource piercingSource;
    private AudioClip piercingAudio;
    private AudioSource ricochetSource;
    private AudioClip ricochetAudio;
    private AudioSource deathSource;
    private AudioClip deathAudio;
    float pitchV;
    public float magnitude;

    void Awake()
    {
        // An AudioSource is added only for each clip that loads; OnTriggerEnter plays the
        // piercing, ricochet and death sources without checking them, so those clips are expected
        // under Resources/sounds.
        this.piercingAudio = Resources.Load<AudioClip>("sounds/armorhit");
        this.deathAudio = Resources.Load<AudioClip>("sounds/death");
        this.ricochetAudio = Resources.Load<AudioClip>("sounds/ricochet");
        if (this.piercingAudio != null)
        {
            this.piercingSource = this.gameObject.AddComponent<AudioSource>();
            this.piercingSource.volume = 0.7f;
            this.piercingSource.clip = this.piercingAudio;
            this.piercingSource.playOnAwake = false;
        }
        if (this.deathAudio != null)
        {
            this.deathSource = this.gameObject.AddComponent<AudioSource>();
            this.deathSource.clip = this.deathAudio;
            this.deathSource.playOnAwake = false;
        }
        if (this.ricochetAudio != null)
        {
            this.ricochetSource = this.gameObject.AddComponent<AudioSource>();
            this.ricochetSource.clip = this.ricochetAudio;
            this.ricochetSource.playOnAwake = false;
        }
        if (this.gunAudio != null)
        {
            this.gunSource = this.gameObject.AddComponent<AudioSource>();
            this.gunSource.clip = this.gunAudio;
        }
        if (this.engineAudio != null)
        {
            this.engineSource = this.gameObject.AddComponent<AudioSource>();
            this.engineSource.clip = this.engineAudio;
            this.engineSource.playOnAwake = false;
        }
       

        mainTank = GameObject.Find("MainTank");
        // Gravity is global, so this sets it for every rigidbody in the scene; each tank writes
        // the same value.
        Physics.gravity = new Vector3(0, -100.0f, 0);
       

        // Bones are indexed with the wheel index, so each bone array must have at least as many
        // entries as its wheel array.
        leftTrackWheelData = new WheelData[leftTrackWheels.Length];
        rightTrackWheelData = new WheelData[rightTrackWheels.Length];
        
        for(int i = 0; i < leftTrackWheels.Length; i++)
        {
            leftTrackWheelData[i] = SetupWheels(leftTrackWheels[i], leftTrackBones[i]);
        }

        for(int i = 0; i < rightTrackWheels.Length; i++)
        {
            rightTrackWheelData[i] = SetupWheels(rightTrackWheels[i], rightTrackBones[i]);
        }

        Vector3 pos = transform.position;
        pos.z += 0.01f;
        transform.position = pos;
        // centerOfMass is in the body's local space, which matches COM's localPosition when COM is
        // a direct child of the tank.
        rigidbody.centerOfMass = COM.localPosition;

        hpTex = (Texture2D)Resources.Load("gui/HPPanel");
        hpProTex = (Texture2D)Resources.Load("gui/HPprogres");
        hpProEnTex = (Texture2D)Resources.Load("gui/HPprogresEn");
        cam = GameObject.Find("Main Camera");
        // Only direct children are checked for HP and gun; gunPoint sits three levels down, under
        // gun and then Gun, and Update and OnTriggerEnter need it to exist.
        foreach (Transform ch in transform)
        {
            if (ch.name == "HP")
            {
                HP3D = ch;
            }
            if (ch.name == "gun")
            {
                gun = ch;
                foreach (Transform chg in gun)
                {
                    if (chg.name == "Gun")
                    {
                        foreach (Transform chgun in chg)
                        {
                            if (chgun.name == "gunPoint")
                            {
                                gunPoint = chgun;
                                
                            }
                        }
                    }
                }
            }
        }
   
    }
    /// <summary>
    /// Makes a child object "Collider_" plus the wheel's name at the wheel's position, adds a
    /// WheelCollider with the template's mass, centre, radius, suspension and friction, and records
    /// the wheel's and bone's start poses so UpdateWheels can rebuild them each frame.
    /// </summary>
    private WheelData SetupWheels(Transform wheel, Transform bone)
    {
        WheelData wheelData = new WheelData();
        
        GameObject wheelColliderParent = new GameObject("Collider_" + wheel.name);
        wheelColliderParent.transform.parent = transform;
        wheelColliderParent.transform.position = wheel.position;
        // Only the wheel's local yaw is kept, so the collider stays upright whatever tilt or spin
        // the wheel model has.
        wheelColliderParent.transform.localRotation = Quaternion.Euler(0, wheel.localRotation.eulerAngles.y, 0);
        WheelCollider wheelCollider = (WheelCollider)wheelColliderParent.AddComponent(typeof(WheelCollider));

        WheelCollider originalCol = this.wheelCollider.GetComponent<WheelCollider>();
        wheelCollider.mass = originalCol.mass;
        wheelCollider.center = originalCol.center;
        wheelCollider.radius = originalCol.radius;
        wheelCollider.suspensionDistance = originalCol.suspensionDistance;
        wheelCollider.suspensionSpring = originalCol.suspensionSpring;
        wheelCollider.forwardFriction = originalCol.forwardFriction;
        wheelCollider.sidewaysFriction = originalCol.sidewaysFriction;

        wheelData.wheelTransform = wheel;
        wheelData.boneTransform = bone;
        wheelData.col = wheelCollider;
        wheelData.wheelStartPos = wheel.transform.localPosition;
        wheelData.boneStartPos = bone.transform.localPosition;
        wheelData.startWheelAngle = wheel.transform.localRotation;

        return wheelData;
    }
    void OnGUI() {
        if (inGame && !isDeath)
        {
            // Screen y counts up from the bottom while GUI rects count down from the top, hence
            // Screen.height minus y below.
            Vector3 _tank2DPosition = cam.camera.WorldToScreenPoint(HP3D.position);
            
            // The panel is centred horizontally on the HP anchor and scaled by
            // Constants.screenKoef.
            Rect _HPPanel = new Rect(_tank2DPosition.x - hpTex.width * Constants.screenKoef / 2.0f, Screen.height - _tank2DPosition.y, hpTex.width* Constants.screenKoef, hpTex.height* Constants.screenKoef);
            GUI.DrawTexture(_HPPanel, hpTex);
            // The fill is inset by 2 scaled pixels and its width scales with hp / maxHp; a
            // 200-wide panel at factor 1 with 30 of 120 HP gives 196 × 0.25 = 49 pixels.
            Rect _hpProgres = new Rect(_HPPanel.x + 2 * Constants.screenKoef, _HPPanel.y + 2 * Constants.screenKoef, (_HPPanel.width - 4 * Constants.screenKoef) * ((float)hp / (float)maxHp), hpProTex.height* Constants.screenKoef);
            if (isPlayerTank)
            {
                GUI.DrawTexture(_hpProgres, hpProTex);
            }
            else
            {
                GUI.DrawTexture(_hpProgres, hpProEnTex);
            }
            GUIStyle HPStyle = new GUIStyle(guiController.textStyle);
            HPStyle.normal.textColor = Color.white;
            HPStyle.fontSize = (int)(24.0f * Constants.screenKoef);
            GUI.Label(_HPPanel, (hp.ToString() + "/" + maxHp.ToString()), HPStyle);
        }
    }
    void Update()
    {
        // Engine pitch is 0.7 at rest plus 0.5 per 60 units of speed; speed 30 gives 0.95.
        pitchV = 0.7f + (rigidbody.velocity.magnitude / 60.0f) * 0.5f;
        HP3D.position = new Vector3(HP3D.position.x, HP3D.position.y, transform.position.z);
        if (engineSource != null)
        {
            engineSource.pitch = pitchV;
        }
        if (!isPlayerTank && inGame)
        {
            Vector3 _tank2DPosition = cam.camera.WorldToScreenPoint(gunPoint.position);
            // Enemies fire only while their muzzle is horizontally on screen and the main tank is
            // alive.
            if (_tank2DPosition.x<Screen.width && _tank2DPosition.x>0 && !mainTank.GetComponent<TankController>().isDeath)
            {

                // The cooldown ratio is capped at 1, so it reaches 1 once shotTime has passed;
                // with shotTime 5 and 6 seconds elapsed, 1.2 becomes 1 and Fire resets lastFire.
                float _factor = (Time.time - lastFire) / shotTime;
                if (_factor > 1.0f)
                    _factor = 1.0f;
                if (_factor == 1.0f)
                {
                   
                    Fire();
                }
            } 
        }
        if (inGame && !isPlayerTank)
        {
            Vector3 position = mainTank.GetComponent<TankController>().gun.position;
            // Targets a point 5 units below the main tank's gun.
            Vector3 targetDir = new Vector3(position.x - gun.transform.position.x, position.y - gun.transform.position.y - 5.0f, position.z - gun.transform.position.z);
            float angle = Vector3.Angle(gun.transform.forward, targetDir);
            Vector3 cross = Vector3.Cross(gun.transform.forward, targetDir);
            // Vector3.Angle is unsigned, so the sign is taken from the cross product's x; angles
            // within ±2 degrees set aiming to 0 to stop the gun hunting around the target.
            if (cross.x <= 0)
            {
                angle = -angle;
            }
            if (angle > 2)
            {
                aiming = 1;
            }
            else if(angle < -2)
            {
                aiming = -1;
            }
            else
            {
                aiming = 0;
            }
        }
        if (isDeath)
        {
            // A dead tank is kept until it falls below y = -500, then destroyed.
            if (transform.position.y < -500)
            {
                Destroy(transform.gameObject);
            }
        }
        if (aiming != 0 && !isDeath)
        {
            if (aiming > 0)
            {
                // These limits compare the quaternion's x component, not an angle in degrees; the
                // gun turns 10 degrees per second until the limit is passed.
                if (gun.localRotation.x > -0.174532940f)
                {
                    gun.Rotate(new Vector3(-10 * Time.deltaTime, 0, 0));
                      
                }

            }
            if (aiming < 0) 
            {

                if (gun.localRotation.x < 0.087266470f)
                {
                    gun.Rotate(new Vector3(10 * Time.deltaTime, 0, 0));
                    
                }
            }
        }
        // Runs for dead tanks too; CalculateMotorForce then gives no motor torque while accelerate
        // is non-zero.
        UpdateWheels(accelerate);
    }

    public void Fire()
    {
        if (!isDeath)
        {
            // The size is written to the shared prefab before each shot, because the death
            // explosion writes a larger size into the same prefab.
            detonatorPrefab.GetComponent<Detonator>().size = sizeDet;
            Instantiate(detonatorPrefab, gunPoint.position, new Quaternion());
            GameObject obj = (GameObject)Instantiate(shell, gunPoint.position, gunPoint.rotation);
            // Scales the shell uniformly from its x scale times shellSize.
            float _shellSize = obj.transform.localScale.x * shellSize;
            obj.transform.localScale = new Vector3(_shellSize, _shellSize, _shellSize);
            // Shell launch impulse of 700 along the gun; the tank then gets a recoil impulse of 4
            // × its mass the other way.
            Vector3 shootForce = gun.transform.forward * 700;

            obj.rigidbody.AddForce(shootForce, ForceMode.Impulse);
          
            obj.GetComponent<Shell>().damage = this.damage;
            // The shell carries the firer's tank id as lvl, which the target compares with its own
            // id for penetration; ti must be set before firing.
            obj.GetComponent<Shell>().lvl = ti.id;
            shootForce = gun.transform.forward * -1 * rigidbody.mass * 4;
            rigidbody.AddForce(shootForce, ForceMode.Impulse);
            if (gunSource != null)
            {
                gunSource.Play();
            }
            lastFire = Time.time;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "shell")
        {
            
            Vector3 _tank2DPosition = cam.camera.WorldToScreenPoint(gunPoint.position);
            
           // A hit counts only while the muzzle is horizontally on screen and more than 0.5
           // seconds after the last counted hit.
           if (_tank2DPosition.x < Screen.width && _tank2DPosition.x > 0 && (Time.time - lastColide > 0.5f))
            {
                
                lastColide = Time.time;
                // A roll of 0 to 99 plus modifiers penetrates at 46 or more. Example: enemy id 3
                // hit by lvl 5 with roll 30 gives 30 + 5 + 20 + 30 = 85, a hit. A player tank id 3
                // hit by lvl 2 with roll 60 gives 40, a ricochet. A lvl more than 2 above always
                // penetrates.
                int probability = UnityEngine.Random.Range(0,100);
                int hpp = 0;
                if (!isPlayerTank)
                {
                    probability += 5;
                }
                if (collision.gameObject.GetComponent<Shell>().lvl > ti.id)
                {
                    probability += 20;
                }else
                    if (collision.gameObject.GetComponent<Shell>().lvl < ti.id)
                {
                    probability -= 20;
                }
                if ((collision.gameObject.GetComponent<Shell>().lvl - ti.id) == 2)
                {
                    probability += 30;
                }else
                    if ((collision.gameObject.GetComponent<Shell>().lvl - ti.id) >2 )
                {
                    probability += 100;
                }

                if (probability >= 46)
                {

                    // Damage varies by ±30 percent, truncated, and is capped at the remaining HP;
                    // damage 100 with +0.25 gives 125.
                    hpp = collision.gameObject.GetComponent<Shell>().damage + (int)(collision.gameObject.GetComponent<Shell>().damage * (UnityEngine.Random.Range(-0.3f, 0.3f)));
                    if (hpp > hp)
                    {
                        hpp = hp;
                    }
                    hp -= hpp;
                    if (hp <= 0)
                    {
                        deathSource.Play();
                    }
                    else
                    {
                        piercingSource.Play();
                    }
                    Destroy(collision.gameObject);

                }
                else
                {
                    // On a ricochet the shell is moved to this tank's gun and kicked upward by a
                    // 1000 impulse; hpp stays 0.
                    collision.gameObject.transform.position = gun.position;
                    collision.gameObject.rigidbody.AddForce(new Vector3(0, 1000, 0), ForceMode.Impulse);
                    ricochetSource.Play();
                }
                if (!isPlayerTank)
                {
                    // Damage to an enemy pays hpp × its tank id; 125 damage to id 3 adds 375 cash,
                    // and a ricochet adds nothing.
                    guiController.cash += hpp*ti.id;
                }
            }
            // Checked on every shell contact, counted or not; isDeath makes the death sequence run
            // only once.
            if (hp <= 0 && !isDeath)
            {
                
                isDeath = true;
                setDeathMaterial(transform);
                Destroy(wall);
                rigidbody.constraints = RigidbodyConstraints.None;
                if (!isPlayerTank)
                {

                    // Enemies are pushed along their negative right axis by deathForce; the player
                    // tank instead stops its engine and ends the game.
                    rigidbody.AddForce(transform.right * -1.0f * deathForce, ForceMode.Acceleration);
                }
                else {
                    engineSource.Stop();
                    guiController.isGameOver = true;
                    guiController.unlockStatus = 0;

                }
                // The death explosion is three times the firing size, placed at the gun.
                detonatorPrefab.GetComponent<Detonator>().size = sizeDet * 3;
                Instantiate(detonatorPrefab, this.gun.position, new Quaternion());
            }
        }
    }
    /// <summary>
    /// Recurses through every descendant, not the root itself, replacing MeshRenderer materials
    /// with deathMaterial; objects named LTrack or RTrack keep theirs but their children are still
    /// changed.
    /// </summary>
    private void setDeathMaterial(Transform trans)
    {
        foreach(Transform child in trans)
        {
            if (child.name != "LTrack" && child.name != "RTrack")
            {
                if (child.GetComponent<MeshRenderer>() != null)
                {
                    child.GetComponent<MeshRenderer>().material = deathMaterial;
                }
            }
            setDeathMaterial(child);
        }
    }
/// <summary>
/// Links a visual wheel, its track bone and its generated collider to their start poses; rotation
/// holds the wheel's spin angle in degrees, kept in 0 to 360.
/// </summary>
public class WheelData
    {
        public Transform    wheelTransform;
        public Transform    boneTransform;
        public WheelCollider col;
        public Vector3      wheelStartPos;
        public Vector3      boneStartPos;
        public float        rotation;
        public Quaternion   startWheelAngle;
    }

    /// <summary>
    /// Each track is handled on its own: its average rpm spins the wheels and scrolls the texture,
    /// its wheels and bones follow their colliders' height, and each collider gets the motor and
    /// brake torque.
    /// </summary>
    public void UpdateWheels(float accel)
    {
        float dt = Time.deltaTime;
        
        float rpm = CalculateSmoothRpm(leftTrackWheelData);
        // using a loop to keep this generic and easier to add more wheels
        foreach (WheelData w in leftTrackWheelData)
        {
            // position wheels and bones based upon physics data. Spin wheels
            w.wheelTransform.localPosition = CalculateWheelPosition(
                w.wheelTransform, w.col, w.wheelStartPos);

            w.boneTransform.localPosition = CalculateWheelPosition(
                w.boneTransform, w.col, w.boneStartPos);

            // Spin is rpm × 360 / 60 degrees per second; rpm 30 gives 180 degrees per second, or
            // 3.6 degrees in a 0.02 second frame.
            w.rotation = Mathf.Repeat(w.rotation + dt * rpm * 360.0f / 60.0f, 360f);
            w.wheelTransform.localRotation = Quaternion.Euler(
                w.rotation, w.startWheelAngle.eulerAngles.y, w.startWheelAngle.eulerAngles.z);


            // update motor force here to keep code in one place
            CalculateMotorForce(w.col, accel);
        }

        // calculate track texture offset based upon left track wheel rpm (should be the same for right track)
        leftTrackTextureOffset = Mathf.Repeat(leftTrackTextureOffset +
            dt * rpm * trackTextureSpeed / 60.0f, 1.0f);
        // The offset is negated so the texture scrolls the opposite way to the accumulated value.
        leftTrack.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -leftTrackTextureOffset));

        rpm = CalculateSmoothRpm(rightTrackWheelData);
        foreach (WheelData w in rightTrackWheelData)
        {
            // position wheels and bones based upon physics data. Spin wheels
            w.wheelTransform.localPosition = CalculateWheelPosition(
                w.wheelTransform, w.col, w.wheelStartPos);

            w.boneTransform.localPosition = CalculateWheelPosition(
                w.boneTransform, w.col, w.boneStartPos);

            w.rotation = Mathf.Repeat(w.rotation + dt * rpm * 360.0f / 60.0f, 360f);
            w.wheelTransform.localRotation = Quaternion.Euler(
                w.rotation, w.startWheelAngle.eulerAngles.y, w.startWheelAngle.eulerAngles.z);
            CalculateMotorForce(w.col, accel);
            
        }
        magnitude = rigidbody.velocity.magnitude;
        // calculate track texture offset based upon right track wheel rpm (should be the same for left track)
        rightTrackTextureOffset = Mathf.Repeat(rightTrackTextureOffset +
            dt * rpm * trackTextureSpeed / 60.0f, 1.0f);
        rightTrack.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, -rightTrackTextureOffset));
        
        // Reads entry 0 of the track's wheel data, so a track with upper wheels needs at least one
        // lower wheel.
        for (int i = 0; i < leftTrackUpperWheels.Length; i++)
        {
            if (i == 0 || i == 1)
                leftTrackUpperWheels[i].localRotation = Quaternion.Euler(leftTrackWheelData[0].rotation,
                leftTrackWheelData[0].startWheelAngle.eulerAngles.y, leftTrackWheelData[0].startWheelAngle.eulerAngles.z);
            else
                leftTrackUpperWheels[i].localRotation = Quaternion.Euler(leftTrackWheelData[0].rotation,
                leftTrackWheelData[0].startWheelAngle.eulerAngles.y, leftTrackWheelData[0].startWheelAngle.eulerAngles.z);
        }
        for (int i = 0; i < rightTrackUpperWheels.Length; i++)
        {
            if (i == 0 || i == 1)
                rightTrackUpperWheels[i].localRotation = Quaternion.Euler(rightTrackWheelData[0].rotation,
                rightTrackWheelData[0].startWheelAngle.eulerAngles.y, rightTrackWheelData[0].startWheelAngle.eulerAngles.z);
            else
                rightTrackUpperWheels[i].localRotation = Quaternion.Euler(rightTrackWheelData[0].rotation,
                rightTrackWheelData[0].startWheelAngle.eulerAngles.y, rightTrackWheelData[0].startWheelAngle.eulerAngles.z);
        }
    }

    private float CalculateSmoothRpm(WheelData[] w)
    {
        // calculate the average RPM between all grounded wheels
        // for both a smoother result as well as more realistic result
        // (ie if one is off ground it won't spin as fast)
        float average = 0.0f;
        // Holds indices into w, so the grounded count divides the sum.
        List<int> grounded = new List<int>();

        for (int i = 0; i < w.Length; i++)
        {
            if (w[i].col.isGrounded)
            {
                grounded.Add(i); // add to adjust divider
            }
        }

        if (grounded.Count == 0)
        {
            foreach (WheelData v in w)
            {
                average += v.col.rpm;
            }

            // An empty wheel array divides by zero length here and gives NaN.
            average /= w.Length;
        }
        else
        {
            for (int i = 0; i < grounded.Count; i++)
            {
                average += w[grounded[i]].col.rpm;
            }

            average /= grounded.Count;
        }

        return average;
    }

    private Vector3 CalculateWheelPosition(Transform w, WheelCollider col, Vector3 startPos)
    {
        WheelHit hit;
        Vector3 wheelPos = w.localPosition;

        // note: can't use col.isGrounded here since we need hit data (cheaper to call GetGroundHit)
        if (col.GetGroundHit(out hit))
        {
            // The wheel's height above the hit point along the tank's up axis, minus wheelRadius,
            // is taken off local y; 0.25 above with radius 0.15 lowers it by 0.10 to sit on the
            // ground.
            wheelPos.y -= Vector3.Dot(w.position - hit.point, transform.up) - wheelRadius;
        }
        else
        {
            // Airborne wheels and bones return to their start height minus suspensionOffset, not
            // their previous height.
            wheelPos.y = startPos.y - suspensionOffset;
        }

        return wheelPos;
    }

    /// <summary>
    /// A zero input coasts with minBrakeTorque. Otherwise torque scales with speed: at accel 1,
    /// forwardTorque 500 and speed 30 the wheel gets 240. A non-zero input against the wheel's
    /// current spin then overrides the brake with maxBrakeTorque, so reversing first stops the
    /// wheel.
    /// </summary>
    public void CalculateMotorForce(WheelCollider col, float accel)
	{

		if (accel == 0)
		{
			col.motorTorque = 0;
			col.brakeTorque = minBrakeTorque;
		}
		else
		{
            col.brakeTorque = 0;
            if (rigidbody.velocity.magnitude < 20 && !isDeath)
            {
                col.motorTorque = accel * forwardTorque;
            } else
                if (rigidbody.velocity.magnitude < 60 && !isDeath)
            {
                col.motorTorque = accel * 0.48f*forwardTorque;
            }else
            { col.motorTorque = 0; }
		}
        if (col.rpm > 0 && accel < 0)
        {
            col.brakeTorque = maxBrakeTorque;
        }else
        if (col.rpm < 0 && accel > 0)
        {
            col.brakeTorque = maxBrakeTorque;
        }
    }
}
