/*
 * Builds a mesh of nine quads in a 3x3 grid from a texture and keeps it in sync with its settings,
 * both in the editor and at runtime. Property setters, Start and OnEnable only raise a dirty flag.
 * Update then calls Apply once and clears the flag, so any number of changes in one frame cost a
 * single rebuild. Apply finds or adds the MeshFilter and MeshRenderer, lays out a vertex grid from
 * DestinationRect and a matching UV grid from SourceRect, and uploads both into one reused Mesh.
 * Visible drives the GameObject's active state, and MakeCollider sizes a trigger box to the same
 * bounds Apply uses.
 */
using UnityEngine; 
using System; 
using ixvito;


[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public sealed class MyMask : MonoBehaviour
{
	[Header("Sprite")]
	[SerializeField]Texture2D _texture;
	/// <summary>
	/// Apply reads this as bit flags, testing FlipHorizontal and FlipVertical each with a mask, so
	/// a value holding both bits mirrors both axes.
	/// </summary>
	[SerializeField]FlipEnum _flip;

	[Header("Size")]
	[SerializeField]SizeEnum _Size;
	[SerializeField]float _FixedWidth;
	[SerializeField]float _FixedHeight;

	[Header("Source Patch (uv rect)")]
	[SerializeField]Rect _SourceRect = new Rect(0, 0, 1, 1);

	[Header("Destination Patch (vertices rect)")]
	[SerializeField]Rect _DestinationRect = new Rect(0, 0, 1, 1);

	[Header("Position")]
	[SerializeField]AlignHorizontalEnum _alignHorizontal = AlignHorizontalEnum.AlignCenter;
	[SerializeField]AlignVerticalEnum _alignVertical = AlignVerticalEnum.AlignMiddle;

	[SerializeField]Color _color = Color.white;
	[SerializeField]bool _visible = true;
		
	/// <summary>
	/// Each of the nine quads has four corners of its own, none shared. Every Apply reuses these
	/// arrays instead of reallocating them.
	/// </summary>
	[NonSerialized]Vector3[] _vertices = new Vector3[36];
	[NonSerialized]Vector2[] _uv = new Vector2[36];
	[NonSerialized]Color[] _colors = new Color[36];
	[NonSerialized]bool _dirty = true;
	[NonSerialized]string _lastSpriteName;
	[NonSerialized]Mesh _mesh;
	[NonSerialized]MeshFilter _mf;
	[NonSerialized]MeshRenderer _mr;
	[NonSerialized]bool _Enabled = false;
	/// <summary>
	/// These hold the texture width and height in pixels, set by Apply once a texture is present.
	/// They stay 0 until then.
	/// </summary>
	[NonSerialized]float _InnerWidth;
	[NonSerialized]float _InnerHeight;
		
	/// <summary>
	/// One +Z normal for each of the 36 vertex slots.
	/// </summary>
	[NonSerialized]Vector3[] _normals = new Vector3[] { 
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1),
		new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 1)
	};

	/// <summary>
	/// Each quad gets two triangles over its corners 0,1,2 and 2,3,0, so both triangles share the
	/// diagonal from corner 0 to corner 2. Apply fills the four slots of each quad in that corner
	/// order.
	/// </summary>
	[NonSerialized]int[] _triangles = new int[] { 
		0, 1, 2, 2, 3, 0,
		4, 5, 6, 6, 7, 4,
		8, 9, 10, 10, 11, 8,
		12, 13, 14, 14, 15, 12,
		16, 17, 18, 18, 19, 16,
		20, 21, 22, 22, 23, 20,
		24, 25, 26, 26, 27, 24,
		28, 29, 30, 30, 31, 28,
		32, 33, 34, 34, 35, 32
	};

	void Start()
	{
		Invalidate();
	}

	/// <summary>
	/// The mesh is rebuilt only when the dirty flag is set, and the flag is then cleared so later
	/// frames skip the work. If Apply throws, the flag stays set and the rebuild is tried again
	/// next frame.
	/// </summary>
	void Update()
	{
		if (!_dirty)
		{
			return;
		}
		Apply();
		_dirty = false;
	}

	/// <summary>
	/// Re-enabling the object marks the mesh for rebuild, including when CheckVisibility
	/// reactivates it.
	/// </summary>
	void OnEnable()
	{
		Invalidate();
	}
	public void Invalidate()
	{
		_dirty = true;
	}
			
	public float InnerWidth { 
		get { 
			return _InnerWidth; 
		}
	}

	public float InnerHeight { 
		get { 
			return _InnerHeight; 
		} 
	}

	public bool Enabled { 
		get { 
			return _Enabled; 
		} 
		set { 
			_Enabled = value;
		} 
	}
	/// <summary>
	/// Setting this to true forces a rebuild on the next Update even when no property changed.
	/// </summary>
	public bool Dirty { 
		get { 
			return _dirty; 
		} 
		set { 
			_dirty = value;  
		} 
	}
	/// <summary>
	/// This setter and the ones below mark the mesh dirty only when the value actually differs, so
	/// assigning the same value every frame causes no rebuild.
	/// </summary>
	public Rect SourceRect { 
		get { 
			return _SourceRect; 
		} 
		set {
			if (value != _SourceRect)
			{
				_SourceRect = value;  
				_dirty = true; 
			} 
		} 
	}
	public Rect DestinationRect { 
		get { 
			return _DestinationRect; 
		} 
		set {
			if (value != _DestinationRect)
			{
				_DestinationRect = value;  
				_dirty = true; 
			} 
		} 
	}

	public float FixedWidth { 
		get { 
			return _FixedWidth; 
		} 
		set {
			if (value != _FixedWidth)
			{
				_FixedWidth = value;  
				_dirty = true; 
			} 
		} 
	}
	public float FixedHeight { 
		get { 
			return _FixedHeight; 
		} 
		set {
			if (value != _FixedHeight)
			{
				_FixedHeight = value;  
				_dirty = true; 
			} 
		} 
	}
	public FlipEnum Flip { 
		get { 
			return _flip; 
		} 
		set {
			if (value != _flip)
			{
				_flip = value;
				_dirty = true; 
			} 
		} 
	}

	public SizeEnum Size { 
		get { 
			return _Size; 
		} 
		set {
			if (value != _Size)
			{
				_Size = value;
				_dirty = true; 
			} 
		} 
	}

	public AlignHorizontalEnum AlignHorizontal { 
		get { 
			return _alignHorizontal; 
		} 
		set {
			if (value != _alignHorizontal)
			{
				_alignHorizontal = value;  
				_dirty = true; 
			} 
		} 
	}
	public AlignVerticalEnum AlignVertical { 
		get { 
			return _alignVertical; 
		}
		set {
			if (value != _alignVertical)
			{
				_alignVertical = value;  
				_dirty = true; 
			} 
		} 
	}

	public Color Color { 
		get { 
			return _color; 
		} 
		set {
			if (value != _color)
			{
				_color = value;
				_dirty = true; 
			} 
		} 
	}
	public bool Visible { 
		get { 
			return _visible; 
		} 
		// This calls CheckVisibility at once instead of waiting for Apply. An inactive GameObject
		// gets no Update calls, so turning it back on has to happen here.
		set {
			if (value != _visible)
			{
				_visible = value;
				_dirty = true; 
				CheckVisibility(gameObject);
			} 
		} 
	}

	/// <summary>
	/// Adds a trigger BoxCollider on this object, or reuses the one already there, covering the
	/// mesh rectangle and one unit deep. In non-fixed size mode it reads InnerWidth and
	/// InnerHeight, which are 0 until Apply has run with a texture.
	/// </summary>
	public void MakeCollider() {

		GameObject box = gameObject;

		BoxCollider bc = box.GetComponent<BoxCollider>();
		if (bc == null)
		{
			bc = box.AddComponent<BoxCollider>();
		}

		if (_Size == SizeEnum.SizeFixed)
		{
			bc.size = new Vector3(_FixedWidth, _FixedHeight, 1);
		}
		else
		{
			bc.size = new Vector3(_InnerWidth, _InnerHeight, 1);
		}
		// The center offsets follow Apply's alignment. Right spans -w..0, so the center is -0.5w;
		// left spans 0..w, giving +0.5w; top spans 0..h, giving +0.5h; bottom spans -h..0, giving
		// -0.5h. For example, width 40 with AlignRight gives center x -20.
		bc.center = new Vector3(
			_alignHorizontal == AlignHorizontalEnum.AlignCenter ? 0f : (_alignHorizontal == AlignHorizontalEnum.AlignRight ? -0.5f : 0.5f) * bc.size.x,
			_alignVertical == AlignVerticalEnum.AlignMiddle ? 0f : (_alignVertical == AlignVerticalEnum.AlignTop ? 0.5f : -0.5f) * bc.size.y, 0f);

		bc.isTrigger = true;
	}

	/// <summary>
	/// SetActive is called only when the object's own active flag differs from Visible. Once the
	/// object is deactivated, Update stops, so no rebuild happens until it is reactivated.
	/// </summary>
	void CheckVisibility(GameObject o)
	{
		if (_visible != o.activeSelf)
		{
			if (!_visible)
			{
				o.SetActive(false);
			}
			else
			{
				o.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Rebuilds the whole mesh from the current fields. Callers can use it to rebuild at once, but
	/// it does not clear the dirty flag.
	/// </summary>
	public void Apply()
	{
		GameObject thisObject = this.gameObject;

		CheckVisibility(thisObject);

		if (object.Equals(_mf, null))
		{
			_mf = thisObject.GetComponent<MeshFilter>();
			if (object.Equals(_mf, null))
			{
				_mf = thisObject.AddComponent<MeshFilter>();
			}
		}
		// The probe and shadow options are set only when the renderer is first cached, so values
		// changed on the component afterwards are left alone.
		if (object.Equals(_mr, null))
		{
			_mr = thisObject.GetComponent<MeshRenderer>();
			if (object.Equals(_mr, null))
			{
				_mr = thisObject.AddComponent<MeshRenderer>();
			}
			_mr.useLightProbes = false;
			_mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			_mr.receiveShadows = false;
			_mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		if (object.Equals(_mesh, null))
		{
			// The mesh is created once here and assigned to the filter. Later calls to Apply
			// overwrite its arrays in place.
			_mesh = new Mesh();
			_mf.sharedMesh = _mesh;
		}

		// Without a texture the mesh stays as it was, and InnerWidth and InnerHeight keep their
		// last values.
		if (_texture == null)
		{
			return;
		}

		_InnerWidth = _texture.width;
		_InnerHeight = _texture.height;

		// The texture goes onto the renderer's shared material, so every renderer sharing that
		// material shows it. The renderer must already have a material.
		Material sharedMaterial = _mr.sharedMaterial;
		sharedMaterial.mainTexture = _texture;

		float outWidth;
		float outHeight;

		if (_Size == SizeEnum.SizeFixed)
		{
			outWidth = _FixedWidth;
			outHeight = _FixedHeight;
		}
		else
		{
			outWidth = _InnerWidth;
			outHeight = _InnerHeight;
		}



		float pivotUvX1;
		float pivotUvX2;
		float pivotUvY2;
		float pivotUvY1;

		float pivotUvWidth;
		float pivotUvHeight;

		// Each UV axis starts as a 0..1 span that a flip reverses. Unflipped, U runs 0→1 but V
		// runs 1→0, so the vertex row at the low y edge samples v=1; FlipVertical makes V run 0→1.
		// The span widths come out as +1 or -1 and later scale the normalized cut positions.
		int flip = (int)_flip;
		if ((flip & (int)FlipEnum.FlipHorizontal) == (int)FlipEnum.FlipHorizontal)
		{
			pivotUvX2 = 0f;
			pivotUvX1 = 1f;
		}
		else
		{
			pivotUvX1 = 0f;
			pivotUvX2 = 1f;
		}

		if ((flip & (int)FlipEnum.FlipVertical) == (int)FlipEnum.FlipVertical)
		{
			pivotUvY2 = 1f;
			pivotUvY1 = 0f;
		}
		else
		{
			pivotUvY1 = 1f;
			pivotUvY2 = 0f;
		}

		pivotUvWidth = pivotUvX2 - pivotUvX1;
		pivotUvHeight = pivotUvY2 - pivotUvY1;

		float x2;
		float x1;
		float y2;
		float y1;
		// Alignment places the output rectangle relative to the object's origin. With outWidth
		// 100, AlignCenter gives -50..50, AlignRight gives -100..0, and any other value gives
		// 0..100. AlignTop puts the rectangle above the origin (0..h), and the fallback puts it
		// below (-h..0).
		if (_alignHorizontal == AlignHorizontalEnum.AlignCenter)
		{
			float half = outWidth / 2f;
			x1 = -half;
			x2 = half;
		}
		else if (_alignHorizontal == AlignHorizontalEnum.AlignRight)
		{
			x1 = -outWidth;
			x2 = 0f;
		}
		else
		{
			x1 = 0f;
			x2 = outWidth;
		}
		if (_alignVertical == AlignVerticalEnum.AlignMiddle)
		{
			float half = outHeight/2f;
			y1 = -half;
			y2 = half;
		}
		else if (_alignVertical == AlignVerticalEnum.AlignTop)
		{
			y1 = 0f;
			y2 = outHeight;
		}
		else
		{
			y1 = -outHeight;
			y2 = 0f;
		}



		// The destination edges are clamped into 0..outWidth and 0..outHeight so the inner grid
		// lines stay inside the outer rectangle. An inverted rect is not reordered.
		float left = _DestinationRect.xMin;
		if (left < 0f)
		{
			left = 0f;
		}

		float top = _DestinationRect.yMin;
		if (top < 0f)
		{
			top = 0f;
		}

		if (left > outWidth)
		{
			left = outWidth;
		}

		if (top > outHeight)
		{
			top = outHeight;
		}


		float right = _DestinationRect.xMax;
		if (right < 0f)
		{
			right = 0f;
		}

		float bottom = _DestinationRect.yMax;
		if (bottom < 0f)
		{
			bottom = 0f;
		}

		if (right > outWidth)
		{
			right = outWidth;
		}

		if (bottom > outHeight)
		{
			bottom = outHeight;
		}

		// Normalizing and then multiplying back by outWidth and outHeight gives the clamped edges
		// again: q1 is (left, top), q2 (right, top), q3 (left, bottom), q4 (right, bottom). For
		// example, outWidth 100, AlignCenter and a DestinationRect at x 10 with width 60 give
		// columns at -50, -40, 20 and 50.
		Vector2 q1 = new Vector2(left/outWidth, top/outHeight);
		Vector2 q2 = new Vector2(right/outWidth, top/outHeight);
		Vector2 q3 = new Vector2(left/outWidth, bottom/outHeight);
		Vector2 q4 = new Vector2(right/outWidth, bottom/outHeight);
		x2 = x1; y2 = y1; // the patches are laid out from the low corner
		// The quads are written row by row from the low edge. Slots 0-11 hold the bottom row of
		// three quads, 12-23 the middle row and 24-35 the top row. Within each quad the corners go
		// low-left, low-right, high-right, high-left.
		_vertices[0].Set(x2, y2, 0);
		_vertices[1].Set(x2 + q1.x * outWidth, y2, 0);
		_vertices[2].Set(x2 + q1.x * outWidth, y2 + q1.y * outHeight, 0);
		_vertices[3].Set(x2, y2 + q1.y * outHeight, 0);
		_vertices[4].Set(x2 + q1.x * outWidth, y2, 0);
		_vertices[5].Set(x2 + q2.x * outWidth, y2, 0);
		_vertices[6].Set(x2 + q2.x * outWidth, y2 + q2.y * outHeight, 0);
		_vertices[7].Set(x2 + q1.x * outWidth, y2 + q1.y * outHeight, 0);
		_vertices[8].Set(x2 + q2.x * outWidth, y2, 0);
		_vertices[9].Set(x2 + outWidth, y2, 0);
		_vertices[10].Set(x2 + outWidth, y2 + q2.y * outHeight, 0);
		_vertices[11].Set(x2 + q2.x * outWidth, y2 + q2.y * outHeight, 0);
		_vertices[12].Set(x2, y2 + q1.y * outHeight, 0);
		_vertices[13].Set(x2 + q1.x * outWidth, y2 + q1.y * outHeight, 0);
		_vertices[14].Set(x2 + q3.x * outWidth, y2 + q3.y * outHeight, 0);
		_vertices[15].Set(x2, y2 + q3.y * outHeight, 0);
		_vertices[16].Set(x2 + q1.x * outWidth, y2 + q1.y * outHeight, 0);
		_vertices[17].Set(x2 + q2.x * outWidth, y2 + q2.y * outHeight, 0);
		_vertices[18].Set(x2 + q4.x * outWidth, y2 + q4.y * outHeight, 0);
		_vertices[19].Set(x2 + q3.x * outWidth, y2 + q3.y * outHeight, 0);
		_vertices[20].Set(x2 + q2.x * outWidth, y2 + q2.y * outHeight, 0);
		_vertices[21].Set(x2 + outWidth, y2 + q2.y * outHeight, 0);
		_vertices[22].Set(x2 + outWidth, y2 + q4.y * outHeight, 0);
		_vertices[23].Set(x2 + q4.x * outWidth, y2 + q4.y * outHeight, 0);
		_vertices[24].Set(x2, y2 + q3.y * outHeight, 0);
		_vertices[25].Set(x2 + q3.x * outWidth, y2 + q3.y * outHeight, 0);
		_vertices[26].Set(x2 + q3.x * outWidth, y2 + outHeight, 0);
		_vertices[27].Set(x2, y2 + outHeight, 0);
		_vertices[28].Set(x2 + q3.x * outWidth, y2 + q3.y * outHeight, 0);
		_vertices[29].Set(x2 + q4.x * outWidth, y2 + q4.y * outHeight, 0);
		_vertices[30].Set(x2 + q4.x * outWidth, y2 + outHeight, 0);
		_vertices[31].Set(x2 + q3.x * outWidth, y2 + outHeight, 0);
		_vertices[32].Set(x2 + q4.x * outWidth, y2 + q4.y * outHeight, 0);
		_vertices[33].Set(x2 + outWidth, y2 + q4.y * outHeight, 0);
		_vertices[34].Set(x2 + outWidth, y2 + outHeight, 0);
		_vertices[35].Set(x2 + q4.x * outWidth, y2 + outHeight, 0);


		// This is the same clamping as for the destination, but in texture pixels against
		// InnerWidth and InnerHeight.
		left = _SourceRect.xMin;
		top = _SourceRect.yMin;
		right = _SourceRect.xMax;
		bottom = _SourceRect.yMax;

		if (left < 0f)
		{
			left = 0f;
		}
		if (top < 0f)
		{
			top = 0f;
		}
		if (left > _InnerWidth)
		{
			left = _InnerWidth;
		}
		if (top > _InnerHeight)
		{
			top = _InnerHeight;
		}
		if (right < 0f)
		{
			right = 0f;
		}
		if (bottom < 0f)
		{
			bottom = 0f;
		}
		if (right > _InnerWidth)
		{
			right = _InnerWidth;
		}
		if (bottom > _InnerHeight)
		{
			bottom = _InnerHeight;
		}

		// For example, a 64x64 texture with SourceRect x 16, y 16, size 32x32 and no flip gives U
		// cuts at 0, 0.25, 0.75, 1 and V cuts at 1, 0.75, 0.25, 0.
		q1 = new Vector2(left/_InnerWidth, top/_InnerHeight);
		q2 = new Vector2(right/_InnerWidth, top/_InnerHeight);
		q3 = new Vector2(left/_InnerWidth, bottom/_InnerHeight);
		q4 = new Vector2(right/_InnerWidth, bottom/_InnerHeight);

		// Each UV slot follows its vertex slot, so each quad shows the matching cell of the source
		// grid, stretched to fit. When Size is not fixed and the destination cuts equal the source
		// cuts, one texture pixel maps to one mesh unit.
		_uv[0].Set(pivotUvX1, pivotUvY1);
		_uv[1].Set(pivotUvX1 + q1.x * pivotUvWidth, pivotUvY1);
		_uv[2].Set(pivotUvX1 + q1.x * pivotUvWidth, pivotUvY1 + q1.y * pivotUvHeight);
		_uv[3].Set(pivotUvX1, pivotUvY1 + q1.y * pivotUvHeight);
		_uv[4].Set(pivotUvX1 + q1.x * pivotUvWidth, pivotUvY1);
		_uv[5].Set(pivotUvX1 + q2.x * pivotUvWidth, pivotUvY1);
		_uv[6].Set(pivotUvX1 + q2.x * pivotUvWidth, pivotUvY1 + q2.y * pivotUvHeight);
		_uv[7].Set(pivotUvX1 + q1.x * pivotUvWidth, pivotUvY1 + q1.y * pivotUvHeight);
		_uv[8].Set(pivotUvX1 + q2.x * pivotUvWidth, pivotUvY1);
		_uv[9].Set(pivotUvX1 + pivotUvWidth, pivotUvY1);
		_uv[10].Set(pivotUvX1 + pivotUvWidth, pivotUvY1 + q2.y * pivotUvHeight);
		_uv[11].Set(pivotUvX1 + q2.x * pivotUvWidth, pivotUvY1 + q2.y * pivotUvHeight);
		_uv[12].Set(pivotUvX1, pivotUvY1 + q1.y * pivotUvHeight);
		_uv[13].Set(pivotUvX1 + q1.x * pivotUvWidth, pivotUvY1 + q1.y * pivotUvHeight);
		_uv[14].Set(pivotUvX1 + q1.x * pivotUvWidth, pivotUvY1 + q3.y * pivotUvHeight);
		_uv[15].Set(pivotUvX1, pivotUvY1 + q3.y * pivotUvHeight);
		_uv[16].Set(pivotUvX1 + q1.x * pivotUvWidth, pivotUvY1 + q1.y * pivotUvHeight);
		_uv[17].Set(pivotUvX1 + q2.x * pivotUvWidth, pivotUvY1 + q2.y * pivotUvHeight);
		_uv[18].Set(pivotUvX1 + q4.x * pivotUvWidth, pivotUvY1 + q4.y * pivotUvHeight);
		_uv[19].Set(pivotUvX1 + q3.x * pivotUvWidth, pivotUvY1 + q3.y * pivotUvHeight);
		_uv[20].Set(pivotUvX1 + q2.x * pivotUvWidth, pivotUvY1 + q2.y * pivotUvHeight);
		_uv[21].Set(pivotUvX1 + pivotUvWidth, pivotUvY1 + q2.y * pivotUvHeight);
		_uv[22].Set(pivotUvX1 + pivotUvWidth, pivotUvY1 + q4.y * pivotUvHeight);
		_uv[23].Set(pivotUvX1 + q4.x * pivotUvWidth, pivotUvY1 + q4.y * pivotUvHeight);
		_uv[24].Set(pivotUvX1, pivotUvY1 + q3.y * pivotUvHeight);
		_uv[25].Set(pivotUvX1 + q3.x * pivotUvWidth, pivotUvY1 + q3.y * pivotUvHeight);
		_uv[26].Set(pivotUvX1 + q3.x * pivotUvWidth, pivotUvY1 + pivotUvHeight);
		_uv[27].Set(pivotUvX1, pivotUvY1 + pivotUvHeight);
		_uv[28].Set(pivotUvX1 + q3.x * pivotUvWidth, pivotUvY1 + q3.y * pivotUvHeight);
		_uv[29].Set(pivotUvX1 + q4.x * pivotUvWidth, pivotUvY1 + q4.y * pivotUvHeight);
		_uv[30].Set(pivotUvX1 + q4.x * pivotUvWidth, pivotUvY1 + pivotUvHeight);
		_uv[31].Set(pivotUvX1 + q3.x * pivotUvWidth, pivotUvY1 + pivotUvHeight);
		_uv[32].Set(pivotUvX1 + q4.x * pivotUvWidth, pivotUvY1 + q4.y * pivotUvHeight);
		_uv[33].Set(pivotUvX1 + pivotUvWidth, pivotUvY1 + q4.y * pivotUvHeight);
		_uv[34].Set(pivotUvX1 + pivotUvWidth, pivotUvY1 + pivotUvHeight);
		_uv[35].Set(pivotUvX1 + q4.x * pivotUvWidth, pivotUvY1 + pivotUvHeight);


		// Every vertex gets the same tint. Whether vertex colors show depends on the material's
		// shader.
		for (int i = 0, j = _colors.Length; i < j; i++) {
			_colors[i] = _color;
		}

		// Vertices are assigned before triangles so every triangle index refers to an existing
		// vertex. The count stays at 36, so the layout is valid on every rebuild.
		_mesh.vertices = _vertices;
		_mesh.normals = _normals;
		_mesh.uv = _uv;
		_mesh.triangles = _triangles;
		_mesh.colors = _colors;
		// Bounds are recomputed because size and alignment move the vertices and with them the
		// culling box.
		_mesh.RecalculateBounds();

		_mr.sharedMaterial = sharedMaterial;
	}


}
