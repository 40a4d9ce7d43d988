// Stand-in for UnityEngine.UI: the members the scripts use; the host clicks a Button through onClick.
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Button : MonoBehaviour {
		public class ButtonClickedEvent : UnityEvent {}
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
	}

	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class RawImage : MonoBehaviour {
		public Texture texture;
		public Color color = Color.white;
	}
}
