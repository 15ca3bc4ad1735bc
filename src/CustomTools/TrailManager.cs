/*
 * Builds one combined mesh each frame from every registered trail. Each trail adds a point where
 * its followed object now is, drops points older than its lifetime and recomputes its vertex and
 * index counts. The manager then sizes shared vertex, color and index arrays from those counts,
 * and each trail writes its own slice at a running offset. A trail whose component is detached
 * keeps fading until its last point expires, and then the manager drops it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CustomTools{
	public class TrailManager : MonoSingleton<TrailManager> {
		[Header("Linking")]
		[SerializeField] private MeshFilter _meshFilter = null;

		[Header("Debug Infos")]
		[SerializeField, UnityReadOnly] private List<TrailMesh> _trails = new List<TrailMesh>();

		public void ClearAll() {
			for (int i = 0; i < _trails.Count; i++) {
				_trails [i].Clear ();
			}
		}

		/// <summary>
		/// Lifetime, width, curve and gradient are copied from the component once here, so later
		/// changes on the component don't reach this trail.
		/// </summary>
		public TrailMesh Register(TrailComponent trail) {
			TrailMesh trailMesh = new TrailMesh (trail);
			_trails.Add (trailMesh);
			return trailMesh;
		}

		/// <summary>
		/// This only detaches the component so that no new points are added; the entry stays in the
		/// list until its remaining points expire and toRemove turns true.
		/// </summary>
		public void Unregister(TrailMesh mesh) {
			for (int i = 0; i < _trails.Count; i++) {
				if (_trails [i] == mesh) {
					_trails [i].StopListening ();
				}
			}
		}

		/// <summary>
		/// Runs in LateUpdate, so the followed transforms have already moved this frame; with no
		/// trails the filter is emptied and nothing is drawn.
		/// </summary>
		private void LateUpdate() {
			if (_trails.Count == 0) {
				_meshFilter.mesh = null;
				return;
			}

			ActualizeTrails ();
			CreateMesh ();
		}

		/// <summary>
		/// Every trail is updated before any is removed, so the counts CreateMesh reads all belong
		/// to this frame.
		/// </summary>
		private void ActualizeTrails() {
			for (int i = 0; i < _trails.Count; i++) {
				_trails [i].Actualize ();
			}
			for (int i = 0; i < _trails.Count; i++) {
				if (_trails [i].toRemove) {
					_trails.RemoveAt (i);
				}
			}
		}

		private void CreateMesh() {
			Vector3[] vertices = GetVertices ();
			Color[] colors = GetColors (vertices.Length);
			int[] triangles = GetTriangles ();

			// The existing mesh is reused; Clear comes first so that old triangles never index
			// past a new, shorter vertex array when it is assigned.
			Mesh mesh = _meshFilter.mesh;
			if (mesh == null) {
				mesh = new Mesh ();
				_meshFilter.mesh = mesh;
			} else {
				mesh.Clear ();
			}

			// The colors must match the vertex count, and the triangles are assigned last so their
			// indices are checked against the new vertices.
			mesh.vertices = vertices;
			mesh.colors = colors;
			mesh.triangles = triangles;
			mesh.RecalculateBounds ();
			mesh.RecalculateNormals ();
		}

		private Vector3[] GetVertices() {
			Vector3[] vertices = new Vector3[GetVertexCount()];
			if (vertices.Length == 0)
				return new Vector3[0];

			int index = 0;
			for (int i = 0; i < _trails.Count; i++) {
				// Each trail writes from index and returns how many vertices it wrote, so the
				// trails sit back to back in the array.
				index += _trails [i].FillVertices (index, ref vertices);
			}

			return vertices;
		}

		private int GetVertexCount() {
			int result = 0;
			for (int i = 0; i < _trails.Count; i++) {
				result += _trails [i].vertexCount;
			}
			return result;
		}

		private Color[] GetColors(int vertexCount) {
			Color[] colors = new Color[vertexCount];

			int index = 0;
			for (int i = 0; i < _trails.Count; i++) {
				index += _trails [i].FillColors (index, ref colors);
			}

			return colors;
		}

		private int[] GetTriangles() {
			int[] triangles = new int[GetTriangleCount()];
			if (triangles.Length == 0)
				return new int[0];

			int triangleIndex = 0;
			int verticesIndex = 0;

			for (int i = 0; i < _trails.Count; i++) {
				// verticesIndex shifts each trail's indices past the vertices of the trails before
				// it; for example, if the first trail has 5 vertices, the second trail's indices
				// start at 5.
				triangleIndex += _trails [i].FillTriangles (triangleIndex, verticesIndex, ref triangles);
				verticesIndex += _trails[i].vertexCount;
			}

			return triangles;
		}

		private int GetTriangleCount() {
			int result = 0;
			for (int i = 0; i < _trails.Count; i++) {
				result += _trails [i].triangleCount;
			}
			return result;
		}
	}

	/// <summary>
	/// Holds one trail's point history and builds its mesh. The oldest point becomes a single tip
	/// vertex, and every later point adds a pair of side vertices.
	/// </summary>
	[System.Serializable]
	public class TrailMesh{
		[SerializeField, UnityReadOnly] private TrailComponent _trail = null;
		[SerializeField, UnityReadOnly] private AnimationCurve _curve = null;
		[SerializeField, UnityReadOnly] private Gradient _gradient = null;
		[SerializeField, UnityReadOnly] private float _lifeTime = 1f;
		[SerializeField, UnityReadOnly] private float _startWidth = 2f;
		[SerializeField, UnityReadOnly] private List<TrailPoint> _trailPoints = new List<TrailPoint>();

		public TrailComponent trail{
			get{ return _trail; }
		}
		public int vertexCount{
			get{ return _vertexCount; }
		}
		public int triangleCount{
			get{ return _triangleCount; }
		}
		/// <summary>
		/// True only once the component is detached and every point has expired.
		/// </summary>
		public bool toRemove{
			get{ return _trail == null && _trailPoints.Count == 0; }
		}

		private float _inverseLifeTime;
		private int _vertexCount;
		private int _triangleCount;

		public TrailMesh(TrailComponent trail){
			_trail = trail;
			_lifeTime = _trail.lifeTime;
			_inverseLifeTime = 1f / _lifeTime;
			_startWidth = _trail.startWidth;
			_curve = _trail.curve;
			_gradient = _trail.gradient;
		}

		public void Clear(){
			_trailPoints.Clear ();
		}

		public void StopListening(){
			_trail = null;
		}

		public void Actualize(){
			RegisterMovement ();
			CheckTrailLife ();
			ComputeBuffer ();
		}


		#region Buffer
		private void RegisterMovement(){
			if (_trail != null) {
				AddNewPoint (_trail.transform.position);
			}
		}

		private void CheckTrailLife(){
			for (int i = _trailPoints.Count - 1; i >= 0; i--) {
				if (_trailPoints [i].spawnTime + _lifeTime < Time.time) {
					_trailPoints.RemoveAt (i);
				}
			}
		}

		/// <summary>
		/// n points give 2n - 1 vertices (the tip plus one pair per later point) and 3 + 6(n - 2)
		/// indices (one tip triangle plus two triangles per later segment); for example, 3 points
		/// give 5 vertices and 9 indices. Zero or one point would give negative counts, so both
		/// counts clamp to 0.
		/// </summary>
		private void ComputeBuffer(){
			_vertexCount = _trailPoints.Count * 2 - 1;
			if (_vertexCount < 0)
				_vertexCount = 0;

			_triangleCount = (_trailPoints.Count - 1) * 6 - 3;
			if (_triangleCount < 0)
				_triangleCount = 0;
		}

		/// <summary>
		/// The first two positions are always kept; after that, a point is added only if it lies
		/// farther than the component's minDistance from the last point.
		/// </summary>
		private void AddNewPoint(Vector3 point){
			bool addNew = false;
			if (_trailPoints.Count > 1) {
				TrailPoint previous = _trailPoints [_trailPoints.Count-1];
				float distance = Vector3.Distance (previous.center, point);
				addNew = distance > _trail.minDistance;
			} else {
				addNew = true;
			}

			if (addNew) {
				_trailPoints.Add (new TrailPoint (point));
			}
		}
		#endregion

		#region Vertices
		public int FillVertices(int startIndex, ref Vector3[] vertices){
			// Crossing the camera's forward with the segment direction gives a side vector
			// perpendicular to both, so the ribbon spreads across the view.
			Vector3 up = Camera.main.transform.forward;
			for (int i = 0; i < _trailPoints.Count; i++) {
				if (i == 0) {
					vertices [startIndex] = _trailPoints [i].center;
				} else {
					Vector3 position = _trailPoints [i].center;
					Vector3 direction = position - _trailPoints [i - 1].center;
					Vector3 normale = Vector3.Cross (direction, up);
					normale.Normalize ();

					// Point i (i >= 1) owns slots 2i - 1 and 2i of this trail's slice; for
					// example, point 2 writes slots 3 and 4.
					int index = startIndex + i*2 - 1;
					float width = GetWidth (i);
					vertices [index] = position + normale * width;
					vertices [index + 1] = position - normale * width;
				}
			}

			return vertexCount;
		}

		public int FillColors(int startIndex, ref Color[] colors){
			for (int i = 0; i < _trailPoints.Count; i++) {
				if (i == 0) {
					colors [startIndex] = _trailPoints [i].GetColor (_gradient, _inverseLifeTime);
				} else {
					int index = startIndex + i*2 - 1;
					colors [index] = _trailPoints [i].GetColor (_gradient, _inverseLifeTime);
					colors [index + 1] = colors [index];
				}
			}
			return vertexCount;
		}

		/// <summary>
		/// The tip triangle joins vertex 0 to the pair of point 1. Each later segment i joins pair
		/// (2i-3, 2i-2) to pair (2i-1, 2i) with two triangles; for example, i = 2 gives (1,4,3) and
		/// (1,2,4) before the offsets are added.
		/// </summary>
		public int FillTriangles(int startTriangleIndex, int startVerticesIndex, ref int[] triangles){
			for (int i = 1; i < _trailPoints.Count; i++) {
				if (i == 1) {
					int start = startTriangleIndex;
					int verticesIndex = startVerticesIndex;
					triangles [start] = verticesIndex;
					triangles [start + 1] = verticesIndex + 2;
					triangles [start + 2] = verticesIndex + 1;
				} else {
					int start = startTriangleIndex + (i-1) * 6 - 3;
					int verticesIndex = startVerticesIndex + (i-1) * 2 - 1;
					triangles [start] = verticesIndex;
					triangles [start + 1] = verticesIndex + 3;
					triangles [start + 2] = verticesIndex + 2;

					triangles [start + 3] = verticesIndex;
					triangles [start + 4] = verticesIndex + 1;
					triangles [start + 5] = verticesIndex + 3;
				}
			}
			return triangleCount;
		}

		/// <summary>
		/// The newest point samples the curve at 0, and older points sample up to
		/// (Count-2)/(Count-1); for example, 5 points at index 1 give 0.75. Half the width is
		/// returned because the vertices are pushed out on both sides.
		/// </summary>
		private float GetWidth(int index){
			int depth = _trailPoints.Count - 1;
			float factor = (depth - index) / (float)depth;
			float curveValue = _curve.Evaluate (factor);
			return (curveValue * _startWidth) / 2f;
		}
		#endregion
	}

	[System.Serializable]
	public class TrailPoint{
		[SerializeField] private Vector3 _center = Vector3.zero;
		[SerializeField] private float _spawnTime = 0f;

		public Vector3 center{
			get{ return _center; }
		}
		public float spawnTime{
			get{ return _spawnTime; }
		}

		public TrailPoint(Vector3 center){
			_center = center;
			_spawnTime = Time.time;
		}

		/// <summary>
		/// The factor is age divided by lifetime, so it is 0 at spawn and reaches 1 when the point
		/// expires.
		/// </summary>
		public Color GetColor(Gradient gradient, float inverseMaxLife){
			float currentTime = Time.time - _spawnTime;
			float factor = currentTime * inverseMaxLife;
			return gradient.Evaluate (factor);
		}
	}
}
