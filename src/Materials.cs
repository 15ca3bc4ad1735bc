/// <summary>
/// Makes materials with the Sprites/Default shader, or with a mobile unlit shader when Shader.Find
/// cannot find that one.
/// </summary>
public static class Materials {
    static UnityEngine.Shader _shader = UnityEngine.Shader.Find("Sprites/Default");
    static UnityEngine.Shader _fallback = UnityEngine.Shader.Find("Mobile/Unlit (Supports Lightmap)");

    public static UnityEngine.Material MakeColoredVertex() {
        return new UnityEngine.Material(_shader != null ? _shader : _fallback);
    }
}
