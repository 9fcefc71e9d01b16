/*
 * Preallocates a fixed number of disabled bullets per type under a storage object in the world and
 * hands them out round-robin. Returned bullets stay inactive; the caller positions, rotates and
 * activates them. The None type has no pool, so requesting it throws KeyNotFoundException.
 */
using Player.Cannon.Bullets;
using UnityEngine;
using System.Collections.Generic;

public class BulletPool : MonoBehaviour
{
    #region enums

    public enum BulletType { None, Regular, Acid, Explosive, Piercing, DumDum, Vulcain, Ice };

    #endregion

    #region fields

    public GameObject World;

    public int NbInEachPool;

    public GameObject RegularBulletPrefab;
    public GameObject AcidBulletPrefab;
    public GameObject ExplosiveBulletPrefab;
    public GameObject PiercingBulletPrefab;
    public GameObject DumDumBulletPrefab;
    public GameObject VulcainBulletPrefab;
    public GameObject IceBulletPrefab;

    private GameObject _poolStorage;
    private Dictionary<BulletType, Bullet[]> _pools;
    /// <summary>
    /// A single cursor shared by all types, advanced whichever pool is read.
    /// </summary>
    private int _currentIndex;

    public BulletType CurrentType { get; set; }
    #endregion

    #region unity methods

    void Start()
    {
        _poolStorage = new GameObject {name = "BulletPoolStorage"};
        _poolStorage.transform.parent = World.transform;

        _pools = new Dictionary<BulletType, Bullet[]>
        {
            {BulletType.Regular, InstantiatePool(RegularBulletPrefab)},
            {BulletType.Acid, InstantiatePool(AcidBulletPrefab)},
            {BulletType.Explosive, InstantiatePool(ExplosiveBulletPrefab)},
            {BulletType.Piercing, InstantiatePool(PiercingBulletPrefab)},
            {BulletType.DumDum, InstantiatePool(DumDumBulletPrefab)},
            {BulletType.Vulcain, InstantiatePool(VulcainBulletPrefab)},
            {BulletType.Ice, InstantiatePool(IceBulletPrefab)}
        };
    }

    #endregion

    #region private methods

    private Bullet[] InstantiatePool(GameObject prefab)
    {
        Bullet[] pool = new Bullet[NbInEachPool];

        // Instantiation enables each copy once, which Bullet treats as creation rather than a
        // shot; disabling it right away records no hit or miss.
        for (int i = 0; i < NbInEachPool; i++)
        {
            pool[i] = Instantiate(prefab).GetComponent<Bullet>();
            pool[i].gameObject.SetActive(false);
            pool[i].gameObject.transform.parent = _poolStorage.transform;
        }

        return pool;
    }

    #endregion

    #region public methods

    public Bullet GetBullet()
    {
        return GetBullet(CurrentType);
    }

    public Bullet GetVulcainBullet()
    {
        return GetBullet(BulletType.Vulcain);
    }

    private Bullet GetBullet(BulletType type)
    {
        // fetch the next bullet in the pool
        Bullet chosenBullet = _pools[type][_currentIndex++];
        // The cursor wraps without checking whether a bullet is still in flight: with 3 per pool
        // it reads 0, 1, 2, 0.
        if (_currentIndex == NbInEachPool)
            _currentIndex = 0;

        // Resets rotation so the caller's rotation, and the velocity computed on enable, start
        // from the default direction.
        chosenBullet.transform.rotation = Quaternion.identity;
        return chosenBullet;
    }

    #endregion
}
