/*
 * Empty marker attribute with no data of its own, placed on the trail manager's debug fields.
 */
using UnityEngine;

namespace CustomTools{
	public class UnityReadOnlyAttribute : PropertyAttribute{
		
	}
}
