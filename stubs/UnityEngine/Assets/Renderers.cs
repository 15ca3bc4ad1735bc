// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): renderer components. Nothing is
// drawn; the settings are kept so they read back.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material _sharedMaterial;
        [NonSerialized] private Material _ownMaterial;

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set { _sharedMaterial = value; }
        }

        // As in Unity: the first read makes a copy of the shared material owned by this renderer.
        public Material material
        {
            get
            {
                if (_sharedMaterial != null && !ReferenceEquals(_sharedMaterial, _ownMaterial))
                {
                    _ownMaterial = new Material(_sharedMaterial);
                    _sharedMaterial = _ownMaterial;
                }
                return _sharedMaterial;
            }
            set { _sharedMaterial = value; }
        }

        public bool useLightProbes { get; set; }
        public bool receiveShadows { get; set; }
        public ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private float _startWidth = 1f;

        public float startWidth
        {
            get { return _startWidth; }
            set { _startWidth = value; }
        }

        // No trail positions are kept, so there is nothing to clear.
        public void Clear()
        {
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        [SerializeField] private float _lengthScale = 2f;

        public float lengthScale
        {
            get { return _lengthScale; }
            set { _lengthScale = value; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeUsage
    {
        Off
    }

    public enum ShadowCastingMode
    {
        Off
    }
}
