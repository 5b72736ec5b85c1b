// Stands in for the iGUI asset (a GUI kit): the two components that the scripts name. It draws nothing here.
using UnityEngine;

namespace iGUI {

	public class iGUIProgressBar : MonoBehaviour {
		public float value;
	}

	public class iGUIRoot : MonoBehaviour {
	}
}
