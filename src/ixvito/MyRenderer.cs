/*
 * Draws a single colored, textured quad on a MeshFilter/MeshRenderer pair. Property setters only
 * record a change in the _update flag, and Update rebuilds the mesh through Apply at most once per
 * frame when that flag is set, while PixelPerfect, Scroll and ResetUvs call Apply at once. Apply
 * cannot build anything until a material exists, which Start or the material getter creates lazily
 * through ManageMaterial.
 */
using UnityEngine;

namespace ixvito
{
	[RequireComponent (typeof(MeshRenderer), typeof(MeshFilter))]
	public class MyRenderer : MonoBehaviour
	{
		[SerializeField]
		protected FlipEnum _flip = default(FlipEnum);
		[SerializeField]
		protected bool _isOpaque = false;
		[SerializeField]
		protected Texture2D _texture = null;
		/// <summary>
		/// Created lazily by ManageMaterial; while it is null Apply returns before touching the
		/// mesh.
		/// </summary>
		protected Material _material = null;
		protected float _vsx;
		protected float _vex;
		protected float _vsy;
		protected float _vey;
		[SerializeField]
		protected float _ux = 0f;
		[SerializeField]
		protected float _uy = 0f;
		[SerializeField]
		private bool _handleMaterial = true;
		[SerializeField]
		protected AlignHorizontalEnum _alignHorizontal = AlignHorizontalEnum.AlignCenter;
		[SerializeField]
		protected AlignVerticalEnum _alignVertical = AlignVerticalEnum.AlignMiddle;
		[SerializeField]
		protected bool _visible = true;
		[SerializeField]
		protected float _width = 1f;
		[SerializeField]
		protected float _height = 1f;
		[SerializeField]
		protected Color _color = Color.white;
		/// <summary>
		/// Dirty flag consumed by Update; every setter raises it only when the value really
		/// changes.
		/// </summary>
		protected bool _update = true;
		[SerializeField]
		protected float _uw = 1f;
		[SerializeField]
		protected float _uh = 1f;

		public Material material
		{
			get 
			{
				ManageMaterial();
				return _material;
			}
		}

		public virtual void Awake()
		{
			_update = true;
		}

		public virtual void Start()
		{
			ManageMaterial();
		}

		/// <summary>
		/// Runs once: with _handleMaterial it builds a material from Materials.MakeColoredVertex,
		/// otherwise it takes the MeshRenderer's own material.
		/// </summary>
		private void ManageMaterial()
		{
			if (_material != null)
				return;

			if(_handleMaterial)
				_material = Materials.MakeColoredVertex();
			else
			{
				MeshRenderer rr = GetComponent<MeshRenderer>();
				_material = rr.material;
			}
		}

		/// <summary>
		/// Rebuilds at most once per frame however many properties changed since the last frame.
		/// </summary>
		public virtual void Update()
		{
			if(_update)
			{
				_update = false;
				Apply();
			}
		}

		public Texture2D Texture
		{
			get
			{
				return _texture;
			}
			set
			{
				if(value != _texture)
				{
					_texture = value;
					_update = true;
				}
			}
		}

		public bool IsOpaque
		{
			get
			{
				return _isOpaque;
			}
			set
			{
				if(value != _isOpaque)
				{
					_isOpaque = value;
					_update = true;
				}
			}
		}

		public FlipEnum Flip
		{
			get
			{
				return _flip;
			}
			set
			{
				if(value != _flip)
				{
					_flip = value;
					_update = true;
				}
			}
		}

		public AlignHorizontalEnum AlignHorizontal
		{
			get
			{
				return _alignHorizontal;
			}
			set
			{
				if(value != _alignHorizontal)
				{
					_alignHorizontal = value;
					_update = true;
				}
			}
		}

		public AlignVerticalEnum AlignVertical
		{
			get
			{
				return _alignVertical;
			}
			set
			{
				if(value != _alignVertical)
				{
					_alignVertical = value;
					_update = true;
				}
			}
		}

		public Vector2 Size
		{
			get
			{
				return new Vector2(InnerWidth, InnerHeight);
			}
			set 
			{
				if(value != Size)
				{
					_width = value.x;
					_height = value.y;
					_update = true;
				}
			}
		}

		public float InnerWidth
		{
			get
			{
				return _width;
			}
			set
			{
				if(value != _width)
				{
					_width = value;
					_update = true;
				}
			}
		}

		public float InnerHeight
		{
			get
			{
				return _height;
			}
			set
			{
				if(value != _height)
				{
					_height = value;
					_update = true;
				}
			}
		}

		public bool HasUpdate
		{
			get
			{
				return _update;
			}
		}
		
		public void invalidate()
		{
			_update = true;
		}
		
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				if(value != _color)
				{
					_color = value;
					_update = true;
				}
			}
		}
		
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if(value != _visible)
				{
					_visible = value;
					_update = true;
				}
			}
		}

		/// <summary>
		/// Sizes the quad to the texture's pixel dimensions and rebuilds immediately; does nothing
		/// without a texture.
		/// </summary>
		public void PixelPerfect()
		{
			if(_texture == null)
				return;

			_width = _texture.width;
			_height = _texture.height;
			Apply();
		}

		/// <summary>
		/// Moves the UV origin and, with reset, wraps it by one: _ux 0.9 plus 0.3 gives 1.2, then
		/// 0.2; _ux 0.1 minus 0.3 gives -0.2, then 0.8. The clamp then keeps it in (0, 1], so
		/// without reset 1.2 stops at 1.
		/// </summary>
		public void Scroll(Vector2 uvSpeed, bool reset = true)
		{
			_ux += uvSpeed.x;
			if (reset && _ux > 1f)
				_ux--;
			else if (reset && _ux < 0f)
				_ux++;
			_ux = Mathf.Clamp(_ux, float.Epsilon, 1f);

			_uy += uvSpeed.y;
			if (reset && _uy > 1f)
				_uy--;
			else if (reset && _uy < 0f)
				_uy++;
			_uy = Mathf.Clamp(_uy, float.Epsilon, 1f);
			Apply();
		}

		public void ResetUvs()
		{
			_ux = 0f;
			_uy = 0f;
			Apply();
		}

		public void Apply()
		{
			// Visibility is expressed by activating or deactivating the whole GameObject.
			if (_visible != this.gameObject.activeSelf)
			{
				if (!_visible)
					this.gameObject.SetActive (false);
				else
					this.gameObject.SetActive (true);
			}

			GameObject gameObject = this.gameObject;
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			if(meshFilter == null)
				meshFilter = gameObject.AddComponent<MeshFilter>();

			MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
			if(meshRenderer == null)
			{
				meshRenderer = gameObject.AddComponent<MeshRenderer>();
				meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				meshRenderer.receiveShadows = false;
			}

			if(_material == null)
				return;

			meshRenderer.sharedMaterial = _material;
			meshRenderer.sharedMaterial.SetTexture("_MainTex", _texture);
			
			// For a shader whose main texture is _MainTex, a null _texture ends the rebuild here.
			Texture	texture	= _material.mainTexture;
			if (texture == null)
				return;


			//Base size of the billboard
			float	sx	= _width;
			float	sy	= _height;
			
			//And the associated UVs
			float si = _ux;
			float sj = _uy;
			float ei = _ux + _uw;
			float ej = _uy + _uh;
			
			//Compose the UVs according to the flip
			if ((Flip & FlipEnum.FlipHorizontal) == FlipEnum.FlipHorizontal)
			{
				// Swapping start and end U mirrors the image: with _ux 0 and _uw 1 the left edge
				// samples U 1 and the right edge U 0.
				float tmp = si;
				si = ei;
				ei = tmp;
			}
			
			if ((Flip & FlipEnum.FlipVertical) == FlipEnum.FlipVertical)
			{
				float tmp = sj;
				sj = ej;
				ej = tmp;
			}
			
			//And create the billboard
			Mesh	mesh = meshFilter.sharedMesh;
			// The mesh is created once; later rebuilds reuse and clear the same mesh.
			if (mesh == null)
			{
				meshFilter.mesh = new Mesh();
				mesh = meshFilter.sharedMesh;
			}
			mesh.Clear();
			
			// Alignment places the pivot: width 2 centered gives x from -1 to 1, AlignRight gives
			// -2 to 0, AlignLeft 0 to 2. A value matching none of these keeps the previous edges.
			if (_alignHorizontal == AlignHorizontalEnum.AlignCenter)
			{
				float w = sx / 2;
				_vsx = -w;
				_vex = w;
			}
			
			if (_alignHorizontal == AlignHorizontalEnum.AlignRight)
			{
				_vsx = -sx;
				_vex = 0;
			}
			
			if (_alignHorizontal == AlignHorizontalEnum.AlignLeft)
			{
				_vsx = 0;
				_vex = sx;
			}
			
			
			// Same for height: AlignMiddle with height 2 gives y from -1 to 1, AlignBottom -2 to
			// 0, AlignTop 0 to 2.
			if (_alignVertical == AlignVerticalEnum.AlignMiddle)
			{
				float h = sy / 2;
				_vsy = -h;
				_vey = h;
			}

			if (_alignVertical == AlignVerticalEnum.AlignBottom)
			{
				_vsy = -sy;
				_vey = 0;
			}
			
			if (_alignVertical == AlignVerticalEnum.AlignTop)
			{
				_vsy = 0;
				_vey = sy;
			}
			
			// Vertices run top-left, top-right, bottom-right, bottom-left; the UVs, colors and the
			// two triangles 0-1-2 and 2-3-0 index them in that order.
			mesh.vertices = new Vector3[]
			{new Vector3(_vsx, _vey, 0),
				new Vector3(_vex, _vey, 0),
				new Vector3(_vex, _vsy, 0),
				new Vector3(_vsx, _vsy, 0)};
			mesh.normals = new Vector3[]
			{new Vector3(0, 0, 1),
				new Vector3(0, 0, 1),
				new Vector3(0, 0, 1),
				new Vector3(0, 0, 1)};
			mesh.uv = new Vector2[]
			{new Vector2(si, ej),
				new Vector2(ei, ej),
				new Vector2(ei, sj),
				new Vector2(si, sj)};
			
			mesh.colors = new Color[]
			{Color, Color, Color, Color};
			mesh.triangles = new int[]
			{0, 1, 2, 2, 3, 0};
			
			mesh.RecalculateBounds();
			mesh.Optimize();
		}
	}
}
