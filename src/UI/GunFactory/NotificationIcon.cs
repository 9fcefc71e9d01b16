/*
 * Shows a badge for an upgrade state: Set activates the object and picks the Image sprite matching
 * the state, while Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UI.GunFactory
{
    public class NotificationIcon:MonoBehaviour
    {
        /// <summary>
        /// Serialized sprites, one for each handled state: ReadyForNext, Upgrading and
        /// ReadyForValidation in that order.
        /// </summary>
        public Sprite ItemAvailable;
        public Sprite ItemUpgrading;
        public Sprite ItemReady;
        public Image NotifImage;
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Each handled state reactivates the object, so Set also undoes an earlier Hide.
        /// </summary>
        public void Set(UpgradeStatus.State status)
        {
            switch (status)
            {
                case UpgradeStatus.State.ReadyForNext:
                    gameObject.SetActive(true);
                    NotifImage.sprite = ItemAvailable;
                    break;
                case UpgradeStatus.State.Upgrading:
                    gameObject.SetActive(true);
                    NotifImage.sprite = ItemUpgrading;
                    break;
                case UpgradeStatus.State.ReadyForValidation:
                    gameObject.SetActive(true);
                    NotifImage.sprite = ItemReady;
                    break;
                // Any other State value throws instead of keeping the previous sprite.
                default:
                    throw new System.ArgumentOutOfRangeException("status", status, null);
            }
        }
    }
}
