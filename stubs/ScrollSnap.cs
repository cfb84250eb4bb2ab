// Stand-in for the UI Extensions package's HorizontalScrollSnap: a list of pages (the children of its
// content) that the player swipes between; a page change calls the handler the scene wires.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions {
	public class HorizontalScrollSnap : MonoBehaviour {
		public Transform content;
		public GameObject[] ChildObjects;
		public int CurrentPage;
		public UnityEvent<int> OnSelectionPageChangedEvent = new UnityEvent<int>();

		void Awake() {
			ChildObjects = content.Cast<Transform>().Select(t => t.gameObject).ToArray();
		}

		/// <summary>Host input: swipes to a page.</summary>
		public void GoToScreen(int page) {
			if (page < 0 || page >= ChildObjects.Length) return;
			CurrentPage = page;
			OnSelectionPageChangedEvent.Invoke(page);
		}
	}
}
