/*
 * Attaches a skin to a bubble. The skin is parented to the transform for its anchor and reset to
 * sit on that anchor at its own scale ratio. Its world z is then set relative to the depths of the
 * bubble's body and eyes.
 */
namespace ixvito
{
	using System.Collections.Generic;
	using UnityEngine;

	[System.Serializable]
	public class SkinPosition	
	{
		public ESkinAnchor 	Anchor;
		public Transform 	Transform;
	}

	public class SkinComponent : MonoBehaviour 
	{
		[SerializeField]
		List<SkinPosition>		_skinPositions 	= new List<SkinPosition>();
		Transform				_bubbleEyes;

		public void InitSkin(Transform bubbleEyes, Skin skin, int depthBody, int depthEyes)
		{
			_bubbleEyes = bubbleEyes;

			SetParent(skin);
			SetDepth(skin, depthBody, depthEyes);
		}

		void SetParent(Skin skin)
		{
			Transform anchor 		= GetTransform(skin.anchor);

			skin.transform.SetParent(anchor, true);
			// Local values are reset after parenting, so only the anchor and scaleRatio decide
			// where the skin sits.
			skin.transform.localPosition 	= Vector3.zero;
			skin.transform.localScale 		= Vector3.one * skin.scaleRatio;
			skin.transform.localRotation 	= Quaternion.identity;
		}

		void SetDepth(Skin skin, int depthBody, int depthEyes)
		{
			int depth = 0;

			// Example with body 10 and eyes 4: Back gives 11, Front gives 3 and BetweenEyesAndBody
			// gives 7. Any other value leaves z at 0.
			switch(skin.depth)
			{
			case ESkinDepth.Back:
				depth = depthBody + 1;
					
				break;
			case ESkinDepth.BetweenEyesAndBody:
				depth = (int)((depthBody + depthEyes) / 2f);
					
				break;
			case ESkinDepth.Front:
				depth = depthEyes - 1;
					
				break;
			}

			Vector3 pos 	= skin.transform.position;
			pos.z 			= depth;
			skin.transform.position = pos;
		}

		Transform GetTransform(ESkinAnchor anchor)
		{
			// The eyes anchor is the transform passed to InitSkin. Other anchors use the first
			// matching list entry, or null when none matches.
			if(anchor == ESkinAnchor.Eyes)
			{
				return _bubbleEyes;
			}
			else
			{
				for (int i = 0; i < _skinPositions.Count; i++) 
				{
					if(_skinPositions[i].Anchor == anchor)
					{
						return _skinPositions[i].Transform;
					}
				}
			}

			return null;
		}
	}
}
