/*
 * Shows one shared on-screen icon and label over whichever object the pointer last claimed, and
 * reports whether the pointer is over the icon itself. Setting AttachedTo shows or hides both and
 * records the target's position. Update projects that position to screen space every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InteractIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	private GameObject attachedTo;

	private Sprite currentImage;

	private string actionText;

	private bool pointerOverIcon;

	public Text actionTextLabel;

	Vector3 center;

	public GameObject AttachedTo {
		get {
			return attachedTo;
		}
		set {
			attachedTo = value;
			if (value == null) {
				// Deactivating this GameObject also stops its Update, so the icon tracks only
				// while it is attached.
				if (gameObject.activeSelf) {
					gameObject.SetActive (false);
				}
				actionTextLabel.gameObject.SetActive (false);
			} else {
				gameObject.SetActive (true);
				// The position is taken once, here. If the object later moves, the icon stays at
				// the old spot.
				center = value.transform.position;
				actionTextLabel.gameObject.SetActive (true);
			}
		}
	}

	public string ActionText {
		get {
			return actionText;
		}
		set {
			actionText = value;
			actionTextLabel.text = value;
		}
	}

	public Sprite CurrentImage {
		get {
			return currentImage;
		}
		set {
			currentImage = value;
			gameObject.GetComponent<Image> ().sprite = value;
		}
	}

	public bool isOverIcon() {
		return pointerOverIcon;
	}

	public void OnPointerEnter(PointerEventData ev) {
		pointerOverIcon = true;
	}

	public void OnPointerExit(PointerEventData ev) {
		pointerOverIcon = false;
	}

    // Update is called once per frame
    void Update () {
		if (attachedTo != null) {
			if (!GlobalState.canAct) {
				AttachedTo = null; //Icon is invisible.
				return; //Exit out.
			}

			// Follows the camera each frame by re-projecting the stored world point into screen
			// pixels.
			transform.position = (Camera.main.WorldToScreenPoint (center));
		}
	}
}
