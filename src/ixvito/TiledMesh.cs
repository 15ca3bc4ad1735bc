/*
 * Builds a flat mesh of grid.x by grid.y quads, each cellSize large and offset by pivot. UVs are
 * counted in whole cells, so a repeating texture tiles once per cell. Awake builds the mesh and
 * assigns the texture. LateUpdate compares the serialized settings with the _b_ copies of the last
 * applied values and rebuilds only what changed. GenerateMesh creates the vertices, copies them
 * into UVs, then applies the pivot and scale before writing the triangles.
 */
using UnityEngine;
using UnityEngine.Sprites;

namespace ixvito
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
	public class TiledMesh : MonoBehaviour
    {
        [SerializeField]
        bool _handleMaterial = true;

        [SerializeField]
        CustomTools.Vector2i _grid = new CustomTools.Vector2i(1, 1);
        [SerializeField]
        Vector2 _cellSize = new Vector2(1, 1);
        [SerializeField]
        Vector2 _pivot = new Vector2(.5f, .5f);
        [SerializeField]
        Texture _texture;

        /// <summary>
        /// Values the current mesh and material were built from. When they differ from the
        /// serialized fields, LateUpdate rebuilds.
        /// </summary>
        CustomTools.Vector2i _b_grid;
        Vector2 _b_cellSize;
        Vector2 _b_pivot;
        Texture _b_texture = null;

        MeshFilter _meshFilter;
        MeshRenderer _meshRenderer;

        void Awake() {
            Refresh();
            RefreshTexture();
        }

        /// <summary>
        /// Fetches the components and creates a mesh if none exists. When _handleMaterial is set,
        /// it also creates an Unlit/Transparent material if none exists. It runs before every mesh
        /// or material access.
        /// </summary>
        void Init() {
            if(_meshFilter == null) {
                _meshFilter = GetComponent<MeshFilter>();
            }
            if(_meshFilter.mesh == null) {
                _meshFilter.mesh = new Mesh();
            }
            if(_meshRenderer == null) {
                _meshRenderer = GetComponent<MeshRenderer>();
            }
            if(_handleMaterial && _meshRenderer.material == null) {
                _meshRenderer.material = new Material(Shader.Find("Unlit/Transparent"));
            }
        }

        void LateUpdate() {
            if(_b_grid != _grid || _b_cellSize != _cellSize || _b_pivot != _pivot) {
                Refresh();
            }
            if(_texture != _b_texture) {
                RefreshTexture();
            }
        }

        void Refresh() {
            GenerateMesh(_cellSize, _grid, _pivot);
        }

        void RefreshTexture() {
            Init();
            _meshRenderer.material.mainTexture = _texture;
            _b_texture = _texture;
        }

        public void GenerateMesh(Vector2 cellSize, CustomTools.Vector2i grid, Vector2 pivot) {
            Init();
            Mesh m = _meshFilter.mesh;
            m.Clear();
            Vector3[] vertices = GenerateVertices(grid);
            // UVs are copied before pivoting and scaling, so they stay in cell units. Vertex (2,1)
            // gets UV (2,1) whatever the pivot or cell size.
            Vector2[] uvs = GenerateUvs(vertices);
            vertices = PivotVertices(vertices,pivot,grid);
            m.vertices = ScaleVertices(vertices, cellSize);
            m.uv = uvs;
            m.triangles = GenerateTriangles(grid);
            m.RecalculateNormals();
            m.RecalculateBounds();
            // Writes the arguments back to both the serialized and the _b_ fields, so LateUpdate
            // does not undo a direct call with new values.
            _b_cellSize = _cellSize = cellSize;
            _b_grid = _grid = grid;
            _b_pivot = _pivot =pivot;
        }



        /// <summary>
        /// Lays out (grid.x+1)*(grid.y+1) vertices at integer coordinates, row by row with x
        /// varying fastest. Example: a 2x1 grid gives 6 vertices, 0-2 on y=0 and 3-5 on y=1.
        /// </summary>
        Vector3[] GenerateVertices(CustomTools.Vector2i grid) {
            int resultLength = (grid.x +1)*(grid.y +1);
            Vector3[] result = new Vector3[resultLength];

            int count = 0;
            for(int y = 0; y <= grid.y; y++) {
                for(int x = 0;x <= grid.x; x++) {
                    result[count] = new Vector3(x , y, 0);
                    ++count;
                }
            }

            return result;
        }

        Vector3[] PivotVertices(Vector3[] vertices,Vector2 pivot,CustomTools.Vector2i grid) {
            Vector2 pivotOffset = pivot;
            // The offset is pivot times the grid size in cells, applied before scaling. Pivot
            // (0.5,0.5) on a 2x1 grid shifts every vertex by (-1,-0.5), which centres the grid on
            // the origin.
            pivotOffset.x *= -grid.x;
            pivotOffset.y *= -grid.y;
            for(int i =0; i < vertices.Length; i++) {
                vertices[i] = new Vector3(vertices[i].x + pivotOffset.x, vertices[i].y + pivotOffset.y, vertices[i].z);
            }
            return vertices;
        }

        Vector3[] ScaleVertices(Vector3[] vertices, Vector2 cellSize) {
            for(int i = 0; i < vertices.Length; i++) {
                vertices[i] = new Vector3(vertices[i].x * cellSize.x, vertices[i].y * cellSize.y, vertices[i].z);
            }
            return vertices;
        }

        Vector2[] GenerateUvs(Vector3[] vertices) {
            var result = new Vector2[vertices.Length];
            for(int i = 0; i < result.Length; i++) {
                // The implicit Vector3-to-Vector2 conversion drops z, which is always 0 here.
                result[i] = vertices[i];
            }
            return result;
        }

        int[] GenerateTriangles(CustomTools.Vector2i grid) {
            // Six indices, making two triangles, for each cell.
            int[] result = new int[grid.x*grid.y * 6];

            int index = 0;
            int count = 0;

            for(int y=0; y<grid.y;y++) {
                for(int x =0; x < grid.x; x++) {
                    // With rows grid.x+1 wide, the cell whose lower-left vertex is count gets the
                    // triangles (count, count+w, count+1) and (count+1, count+w, count+w+1).
                    // Example: on a 2x1 grid the first cell gives (0,3,1) and (1,3,4).
                    result[index] = count;
                    result[index + 3] = result[index + 2] = count + 1;
                    result[index + 4] = result[index + 1] = count + grid.x + 1;
                    result[index + 5] = count + grid.x + 2;
                    index += 6;
                    ++count;
                }
                // Skips the last vertex of each row, because it starts no cell.
                ++count;
            }
            return result;
        }
    }

}
