/*
 * Shows the feedback for an earned bonus: a scaled, tilted text label on the UI and a spray of
 * physics scrap pieces that carry ammo and metal. Scrap objects come from a stack that FixedUpdate
 * fills in the background at a fixed rate up to ScrapsPoolSize. GiveBonus pops scraps from that
 * stack and instantiates new ones only when it is empty. Other code reaches the component through
 * the static Instance set in Awake, while the stack and screen centre are only ready after Start.
 */
using System.Collections;
using Enemies;
using Scraps;
using UnityEngine;
using UnityEngine.UI;

public class ActionBonusGiver : MonoBehaviour
{
    public GameObject BonusTextPrefab;
    public GameObject BonusPrefab;
    public Transform TextParent;

    public int ScrapsPoolSize;
    public float InstancesPerSecond;

    public static ActionBonusGiver Instance { get; private set; }

    /// <summary>
    /// Only FixedUpdate pushes into this stack; scraps handed out by GiveBonus are not returned to
    /// it by this class.
    /// </summary>
    private Stack _scrapsPool;
    private Vector3 _screenCenter;
    private float _instanciationTimer;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        //to limit the instantiation when rapid, multiple scrap we pool them
        _scrapsPool = new Stack(ScrapsPoolSize);

        // A z of 1 gives ScreenToWorldPoint a distance of one unit in front of the camera; the
        // centre is computed once, here in Start.
        _screenCenter = new Vector3(Screen.width/2f, Screen.height/2f, 1);
    }

    public void GiveBonus(Bonus bonus, string bonusText, bool centerOnScreen)
    {
        AudioController.Play("EGP_Total Frag Bonus 05_mono");

        GameObject bonusBoxInScreen = Instantiate(BonusTextPrefab);
        // Scale grows linearly with the reward: 5 gives 1, 30 gives 2 and 0 gives 0.8.
        float normalizer = (bonus.Reward - 5f)/25f + 1;
        bonusBoxInScreen.transform.localScale = new Vector3(normalizer, normalizer, normalizer);
        bonusBoxInScreen.GetComponent<Text>().text = bonusText;
        bonusBoxInScreen.transform.position = centerOnScreen ? _screenCenter : Camera.main.WorldToScreenPoint(bonus.transform.position);
        bonusBoxInScreen.transform.SetParent(TextParent);
        bonusBoxInScreen.transform.rotation = ExplodingPiecesEnemy.GetRandomRotation(-30, 30);

        // Splits the reward into pieces of 5, 3, 2 or 1 depending on what is left, so 28 becomes
        // 5, 5, 3, 3, 3, 2, 2 and five 1s, twelve scraps in all; a reward of zero or less spawns
        // none.
        int sum = bonus.Reward;
        while (sum > 0)
        {
            int toInstantiate = 1;
            if (sum > 20)
            {
                toInstantiate = 5;
            }
            else if (sum > 10)
            {
                toInstantiate = 3;
            }
            else if (sum > 5)
            {
                toInstantiate = 2;
            }

            GameObject scrap;

            if (_scrapsPool.Count > 0)
            {
                scrap = (GameObject) _scrapsPool.Pop();
            }
            else
            {
                scrap = InstantiateOne();
            }

            scrap.SetActive(true);

            float rotation = Random.value*360;
            float xForce = Mathf.Sin(rotation)*400;
            float yForce = Mathf.Cos(rotation)*400;
            scrap.rigidbody2D.AddForce(new Vector2(xForce, yForce));
            // Unparents the scrap so it no longer follows this object's transform while it flies.
            scrap.transform.parent = null;
            scrap.transform.position = centerOnScreen ? Camera.main.ScreenToWorldPoint(_screenCenter) : bonus.transform.position;

            AmmoGarbage ag = scrap.GetComponent<AmmoGarbage>();
            ag.NbAmmo = toInstantiate;
            ag.NbMetalFragment = toInstantiate;
            sum -= toInstantiate;
        }
    }

    private void FixedUpdate()
    {
        // Stops filling once the stack reaches its target size.
        if (_scrapsPool.Count == ScrapsPoolSize)
        {
            return;
        }

        if (_instanciationTimer > 0)
        {
            _instanciationTimer -= Time.fixedDeltaTime;
            return;
        }

        GameObject scrap = InstantiateOne();
        scrap.SetActive(false);
        scrap.transform.parent = transform;
        _scrapsPool.Push(scrap);

        // One scrap is created per 1/InstancesPerSecond seconds, e.g. every 0.1 s at 10 per
        // second; at 0 the timer becomes infinite and filling stops after the first scrap.
        _instanciationTimer = 1/InstancesPerSecond;
    }

    private GameObject InstantiateOne()
    {
        GameObject scrap = Instantiate(BonusPrefab);
        scrap.transform.parent = transform;
        scrap.SetActive(false);
        return scrap;
    }
}
