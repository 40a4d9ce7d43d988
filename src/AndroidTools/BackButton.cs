/*
 * Invokes onClick when the Android back key, which Unity reports as Escape, is pressed. This
 * happens only on Android, and only once the component has been enabled for a quarter of a second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace AndroidTools {

	[AddComponentMenu("AndroidTools/BackButton", 30)]
	public class BackButton : MonoBehaviour {

		private bool defaultEnabled = false;
		private bool available = false;

		void Start () {
			defaultEnabled = Application.platform == RuntimePlatform.Android;

			// On other platforms the component turns itself off, so Update never runs.
			if(!defaultEnabled) 
				enabled = false;
		}

		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent {}

		// Event delegates triggered on click.
		[FormerlySerializedAs("onClick")]
		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		void OnEnable() {
			StartCoroutine ("Enable");
		}

		IEnumerator Enable() {
			// Presses in the first 0.25 seconds after each enable are ignored; by then Start has
			// run, so defaultEnabled holds its platform value.
			yield return new WaitForSeconds (0.25f);
			available = defaultEnabled;
		}

		void OnDisable() {
			available = false;
		}

		void Update () {

			if(!available) return;

			// GetKeyDown is true only on the frame the key goes down, so onClick fires once a press.
			if(Input.GetKeyDown(KeyCode.Escape)) {
				m_OnClick.Invoke();
				return;
			}
			
		}
	}

}
