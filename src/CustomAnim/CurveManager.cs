/*
 * Singleton that maps names to AnimationCurves set in the inspector and hands out a CurveAnim
 * wrapping the curve for a given name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CustomTools;

namespace CustomAnim
{
    public class CurveManager : MonoSingleton<CurveManager> 
	{
        [SerializeField] List<CurveAnimPair> _curves = new List<CurveAnimPair>();

        [Serializable]
        class CurveAnimPair
        {
            public string name;
            public AnimationCurve curve;
        }

        Dictionary<string, AnimationCurve> _curveByName = new Dictionary<string, AnimationCurve>();

        void Awake()
        {
            ConstructDictionnary();
        }
       
        /// <summary>
        /// Runs once from Awake; Dictionary.Add throws on a null or repeated name.
        /// </summary>
        void ConstructDictionnary()
        {
            for (int i = 0; i < _curves.Count; i++ )
            {
                _curveByName.Add(_curves[i].name, _curves[i].curve);
            }
        }

        public CurveAnim Get(string name)
        {
            AnimationCurve curve;
            // Null becomes string.Empty because TryGetValue throws on a null key. An unknown name
            // leaves curve null, and that null goes to Init.
            _curveByName.TryGetValue(name ?? string.Empty, out curve);

            CurveAnim anim = AnimationManager.instance.GetFreeCurve();
            anim.Init(curve);

            return anim;
        }
	}
}
