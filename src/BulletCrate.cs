using Player;
using Player.Recycler;
using UnityEngine;

/// <summary>
/// Behaviour of a crate that can be caught to set the player's current BulletType
/// </summary>
public class BulletCrate : MonoBehaviour
{
    #region delegates

    public delegate void CrateCaughtEvent();

    #endregion

    #region events

    public event CrateCaughtEvent OnCrateCaught;

    #endregion

    #region fields

    public BulletPool.BulletType BulletType;
    public int Rounds;
    public Color BulletColor;

    #endregion
    #region unity methods

    void OnTriggerEnter2D(Collider2D other)
    {
        // Crates are only caught by the player's ship and only while it is connected.
        if (other.tag != "Player" || !SpaceShip.Instance.IsConnected)
            return;

        // The crate is handed to the recycler before subscribers are notified and before it is
        // destroyed.
        Recycler.Instance.Recycle(this);
        
        if (OnCrateCaught != null)
            OnCrateCaught();

        Destroy(gameObject);
    }

    #endregion
}
