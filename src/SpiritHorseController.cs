/*
 * Runs the player character. It reads swipes, taps, keys and the horizontal axis to steer, jump,
 * slide and dash, and it handles trigger hits with obstacles and items. Start loads the HP and
 * tomato value from saved levels, caches child objects and starts the TouchControll coroutine,
 * which runs until game over. A dash through Accel adds 15 to gameController.stageSpeed for one
 * second and sets powered, so breakable obstacles can be smashed. Otherwise an active shield
 * absorbs one hit, and without a shield each hit costs one HP until GameOver breaks the body apart
 * and disables this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpiritHorseController : MonoBehaviour
{
    /// <summary>
    /// This is overwritten every frame from the horizontal axis. The body eases toward the point
    /// (targetPosition, 0, 0).
    /// </summary>
    public float targetPosition;
    public GameController gameController;
    /// <summary>
    /// This is true only while a dash runs, and it lets OnTriggerEnter try to break obstacles.
    /// </summary>
    public bool powered;

    public AudioClip dashSound;
    public AudioClip jumpSound;
    public AudioClip hitSound;
    public AudioClip getItem;

    public bool shield;
    private ParticleSystem shieldParticle;
    /// <summary>
    /// Counts down in Update, and the shield ends once the value drops below zero.
    /// </summary>
    private float shieldRemainTime;

    private GameObject collisionParticle;

    public Image hpImage;
    public Image flashImage;
    public HpWarningScript hpWarningScript;
    //HPはこの数値を減らしていきます
    private int hp = 5;
    /// <summary>
    /// Start sets this to 5 plus the saved HpLv and fills hp to match, so HpLv 3 gives 8.
    /// </summary>
    private int maxHp = 5;

    private Rigidbody rig;
    private Animator animator;
    private AudioSource audioSource;

    private EventSystem evesys;
    private GameObject magnetSkill;

    private Material bodyMaterial;

    //スキルレベルに対応したトマトスコア
    private int tomatoValue;

    // Use this for initialization
    void Start()
    {
        maxHp = PlayerPrefs.GetInt("HpLv") + 5;
        hp = maxHp;

        //トマトスコアをキャラレベルから算出
        tomatoValue = PlayerPrefs.GetInt("TomatoValueLv") + 1;

        // These child paths must exist, or Start throws before the touch coroutine begins.
        dashParticle = transform.FindChild("Body/DashParticle").GetComponent<ParticleSystem>();

        shieldParticle = transform.FindChild("Body/ShieldParticle").GetComponent<ParticleSystem>();

        // MagnetSkill and CollisionParticle are looked up under the parent, not under this object.
        magnetSkill = transform.parent.FindChild("MagnetSkill").gameObject;

        rig = GetComponent<Rigidbody>();
        evesys = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // Reading .material gives this renderer its own material instance, so the dash tint
        // changes only this body.
        bodyMaterial = transform.FindChild("Body").GetComponent<MeshRenderer>().material;
        collisionParticle = transform.parent.FindChild("CollisionParticle").gameObject;
        StartCoroutine("TouchControll");
    }

    float atti;
    /// <summary>
    /// This is true while Accel runs, and it stops a second dash from starting.
    /// </summary>
    bool hasiru;
    IEnumerator TouchControll()
    {
        Input.gyro.enabled = true;
        // Swipe distance is measured in screen heights, so the threshold scales with resolution.
        float inversedScreenHeight = 1 / (float)Screen.height;

        while (true)
        {
            if (Input.GetButton("Fire1"))//タッチを認識したとき
            {
                float touchingSec = 0;
                bool acted = false;
                Vector3 startTouchPosition = Input.mousePosition;
                // The loop ends when the press ends or a swipe fires an action, so one press gives
                // at most one jump or slide.
                while (Input.GetButton("Fire1") && !acted)
                {
                    touchingSec += Time.deltaTime;

                    Vector3 diffTouchPosition =
                        (Input.mousePosition - startTouchPosition) * inversedScreenHeight;
                    // A move of more than 2 percent of the screen height triggers the action,
                    // about 38 pixels on a 1920-pixel-tall screen.
                    if (diffTouchPosition.y > 0.02f)
                    {
                        animator.SetTrigger("Jump");
                        audioSource.PlayOneShot(jumpSound);
                        acted = true;
                    }
                    else if (diffTouchPosition.y < -0.02f)
                    {
                        animator.SetTrigger("Sliding");
                        acted = true;
                    }

                    yield return new WaitForEndOfFrame();
                }

                // A tap shorter than 0.3 s with no swipe starts a dash, unless a dash is already
                // running.
                if (touchingSec < 0.3f && !hasiru && !acted)
                {
                    StartCoroutine("Accel");
                }
                // Waits for release so that a held finger cannot start a new gesture.
                while (Input.GetButton("Fire1"))
                {
                    yield return new WaitForEndOfFrame();
                }
                touchingSec = 0;
            }//ここまでタッチ操作

            yield return new WaitForEndOfFrame();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (shield)
        {
            shieldRemainTime -= Time.deltaTime;
            if (shieldRemainTime < 0) StopShield();
        }

        // GetAxis returns a value from -1 to 1, so the target x stays in that range.
        targetPosition = Input.GetAxis("Horizontal");

        transform.LookAt(new Vector3(targetPosition, transform.position.y, 2));
        // Each frame covers deltaTime*10 of the remaining gap, about a sixth of it at 60 fps.
        rig.MovePosition(Vector3.Lerp(transform.position, Vector3.right * targetPosition, Time.deltaTime * 10));
        // Button input is ignored while the pointer is over UI, so pressing a UI button does not
        // also make the character slide.
        if (!evesys.IsPointerOverGameObject())
        {
            if (Input.GetButtonDown("Jump"))
            {
                animator.SetTrigger("Jump");
                audioSource.PlayOneShot(jumpSound);
            }
            if (Input.GetButtonDown("Fire1"))
            {
                animator.SetTrigger("Sliding");
            }
            if (Input.GetButtonDown("Fire2") && !hasiru)
            {
                StartCoroutine("Accel");
            }
        }
    }

    ParticleSystem dashParticle;
    IEnumerator Accel()
    {
        audioSource.PlayOneShot(dashSound);
        // This is paired with the subtraction after the loop, which restores the previous stage
        // speed.
        gameController.stageSpeed += 15;
        dashParticle.Play();
        powered = true;
        hasiru = true;
        Color startColor = bodyMaterial.color;
        float remainTime = 1f;
        while (remainTime > 0)
        {
            // The tint fades from full red to the starting color over one second. At remainTime
            // 0.25 the color is a quarter red.
            bodyMaterial.color = Color.red * remainTime + startColor * (1 - remainTime);
            remainTime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        bodyMaterial.color = startColor;
        gameController.stageSpeed -= 15;
        powered = false;
        hasiru = false;
    }

    /// <summary>
    /// Obstacle hits are checked in order: a dash break, then a shield block, then HP loss. Each
    /// earlier outcome returns before the later ones run.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        string tag = col.tag;
        if (tag == "Obstacle")
        {
            audioSource.PlayOneShot(hitSound);
            collisionParticle.transform.position = col.ClosestPointOnBounds(transform.position);
            collisionParticle.GetComponent<ParticleSystem>().Emit(4);

            if (powered)
            {
                bool broken = false;
                col.gameObject.GetComponent<CommonObstacle>().Attacked(ref broken);
                if (broken)
                {
                    gameController.YasaiPoint += 10;
                    StartCoroutine("ShakeCamera");
                    return;
                }
            }
            if (shield)
            {
                StopShield();
                // Retagging the struck object means that touching it again no longer counts as an
                // obstacle hit.
                col.tag = "Untagged";
                return;
            }

            // Each hit removes 1 HP, so the base 5 HP takes five hits and each HpLv level adds one.
            hp -= 1;
            SetHpEffect();

            // When hp reaches 0, GameOver runs instead of the hit feedback.
            if (hp > 0)
            {
                col.tag = "Untagged";
                SetHpEffect();
                StartCoroutine("ShakeCamera");
                StartCoroutine("Flash");
            }
            else
            {
                //ゲームオーバー
                GameOver();
            }
        }
        if (tag == "Item")
        {
            ItemScript itemScript = col.gameObject.GetComponent<ItemScript>();

            audioSource.PlayOneShot(getItem);
            // Item 0 is a tomato worth tomatoValue times itemValue, so TomatoValueLv 2 with
            // itemValue 2 gives 6. Items 1 and 2 give one point and turn on the magnet or the
            // shield. Any other number only plays the sound.
            switch (itemScript.itemNum)
            {
                case 0:
                    gameController.YasaiPoint += tomatoValue * itemScript.itemValue;
                    Destroy(col.gameObject);
                    break;
                case 1:
                    gameController.YasaiPoint++;
                    magnetSkill.SetActive(true);
                    magnetSkill.SendMessage("AddRemainTime");
                    Destroy(col.gameObject);
                    break;
                case 2:
                    gameController.YasaiPoint++;
                    StartShield();
                    Destroy(col.gameObject);
                    break;
            }//ここまでswitch
        }//ここまでの処理はここまで
    }//ここまでOnTriggerEnter

    IEnumerator ShakeCamera()
    {
        float t = 0.2f;
        // Only the local position is shaken and then reset to zero, so the offset from the
        // camera's parent is kept.
        Transform cam = Camera.main.transform;
        while (t > 0)
        {
            t -= Time.deltaTime;
            cam.localPosition = Vector3.up * Mathf.Sin(t * 100 - 20) * 0.1f;

            yield return new WaitForEndOfFrame();
        }
        cam.localPosition = Vector3.zero;

    }

    IEnumerator Flash()
    {
        flashImage.color = new Color32(255, 122, 122, 100);
        yield return new WaitForSeconds(0.1f);
        flashImage.color = new Color32(0, 0, 0, 0);
    }

    void SetHpEffect()
    {
        // An hp of 3 out of 5 fills the bar to 0.6 and sets the warning to 60 percent. At 0 the
        // warning is set to 100, which hides it.
        float p = (float)hp / maxHp;
        hpImage.fillAmount = p;
        if (hp > 0) hpWarningScript.remainingPercent = p * 100;
        else hpWarningScript.remainingPercent = 100;
    }

    void StartShield()
    {
        // ShieldDurationLv 2 gives a shield of 14 seconds.
        shieldRemainTime = PlayerPrefs.GetInt("ShieldDurationLv") * 2 + 10;
        shieldParticle.Play();
        shield = true;
    }

    void StopShield()
    {
        shieldRemainTime = 0;
        shield = false;
        shieldParticle.Stop();
    }

    void GameOver()
    {
        gameController.GameOver();
        animator.Stop();
        //Colliderを全て解除
        Collider[] cols = GetComponentsInChildren<Collider>();
        // Each collider becomes solid, gets its own Rigidbody launched up and forward, and is
        // detached, so the body falls apart.
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].isTrigger = false;
            cols[i].gameObject.AddComponent<Rigidbody>().velocity = Vector3.up * 3 + Vector3.forward * 15;
            cols[i].gameObject.transform.parent = null;
        }
        //すべてのコルーチンを中断
        StopAllCoroutines();
        // These start after StopAllCoroutines, so the final shake and flash still play. Disabling
        // the component does not stop coroutines that are already running.
        StartCoroutine("ShakeCamera");
        StartCoroutine("Flash");
        this.enabled = false;
    }

    void LateUpdate()
    {
    }
}
