/*
 * Shows or hides a panel by toggling its GameObject's active state; subclasses can override either
 * step.
 */
using UnityEngine;

namespace Games.Navigation.Panels
{

    public class BasePanel : MonoBehaviour {

		public virtual void LaunchPanel () {
			gameObject.SetActive (true);
		}

		public virtual void ClosePanel () {
			// Deactivating also hides all child objects and stops their Update calls.
			gameObject.SetActive (false);
		}

	}

}
