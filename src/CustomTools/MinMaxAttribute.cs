/*
 * Property attribute holding a min and max bound as floats, and isInt records whether the int
 * constructor was used.
 */
using UnityEngine;

namespace CustomTools {
	public class MinMaxAttribute : PropertyAttribute {

		public float min;
		public float max;

		public bool isInt;

		public MinMaxAttribute(float min, float max) {
			isInt = false;
			this.min = min;
			this.max = max;
		}

		public MinMaxAttribute(int min, int max) {
			isInt = true;
			this.min = min;
			this.max = max;
		}



	}
}
