/*
 * Stands in for the Unity engine: the pointer events that the event system sends to the objects
 * under the pointer. The Host sends them.
 */
namespace UnityEngine.EventSystems {

	public interface IEventSystemHandler {
	}

	public interface IPointerEnterHandler : IEventSystemHandler {
		void OnPointerEnter (PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler {
		void OnPointerExit (PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler {
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler {
		void OnPointerUp (PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick (PointerEventData eventData);
	}

	public struct RaycastResult {

		public Vector3 worldPosition;
	}

	public class PointerEventData {

		public enum InputButton { Left, Right, Middle }

		public InputButton button;
		public RaycastResult pointerCurrentRaycast;
	}
}
