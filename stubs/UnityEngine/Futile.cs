// Stands in for the Futile renderer (FNode, FContainer, FLabel, FSprite, TriangleMesh, FAtlasManager, FShader): plain fields, least behaviour.
using System.Collections.Generic;
using UnityEngine;

public partial class FNode
{
    public float x, y, rotation, scaleX = 1f, scaleY = 1f, alpha = 1f;
    public bool isVisible = true;
    public FContainer container;
    public float scale { get => scaleX; set => scaleX = scaleY = value; }
    public void SetPosition(Vector2 p) { x = p.x; y = p.y; }
    public void SetPosition(float x, float y) { this.x = x; this.y = y; }
    public void RemoveFromContainer() { container?.RemoveChild(this); }
    public void MoveBehindOtherNode(FNode other)
    {
        if (container == null || other == this || other.container != container) return;
        container.children.Remove(this);
        container.children.Insert(container.children.IndexOf(other), this);
    }
}

public partial class FContainer : FNode
{
    public List<FNode> children = new List<FNode>();
    public void AddChild(FNode node) { node.RemoveFromContainer(); children.Add(node); node.container = this; }
    public void RemoveChild(FNode node) { if (children.Remove(node)) node.container = null; }
}

public partial class FFacetNode : FNode
{
    public FAtlasElement element;
    public FShader shader = FShader.defaultShader;
    public Color color = Color.white;
}

public partial class FLabel : FFacetNode
{
    public string text = "";
}

public partial class FSprite : FFacetNode
{
    public FSprite(string elementName, bool quadType = true) { element = Futile.atlasManager.GetElementWithName(elementName); }
}

public partial class TriangleMesh : FSprite
{
    public partial struct Triangle
    {
        public int a, b, c;
        public Triangle(int a, int b, int c) { this.a = a; this.b = b; this.c = c; }
    }
    public Triangle[] triangles;
    public Vector2[] vertices;
    public Color[] verticeColors;
    public bool customColor;
    public TriangleMesh(string elementName, Triangle[] triangles, bool customColor, bool atlasedImage = false) : base(elementName)
    {
        this.triangles = triangles;
        this.customColor = customColor;
        int n = 0;
        foreach (Triangle t in triangles) n = Mathf.Max(n, Mathf.Max(t.a, Mathf.Max(t.b, t.c)) + 1);
        vertices = new Vector2[n];
        verticeColors = customColor ? new Color[n] : new Color[0];
        for (int i = 0; i < verticeColors.Length; i++) verticeColors[i] = Color.white;
    }
    public void MoveVertice(int ind, Vector2 pos) { vertices[ind] = pos; }
    public static TriangleMesh MakeLongMesh(int segments, bool pointyTip, bool customColor)
    {
        var tris = new List<Triangle>();
        for (int i = 0; i < segments; i++)
        {
            tris.Add(new Triangle(i * 4, i * 4 + 1, i * 4 + 2));
            if (!(pointyTip && i == segments - 1)) tris.Add(new Triangle(i * 4 + 1, i * 4 + 2, i * 4 + 3));
        }
        return new TriangleMesh("Futile_White", tris.ToArray(), customColor);
    }
}

public partial class FAtlasElement
{
    public string name;
}

public partial class FShader
{
    public string name;
    public static FShader defaultShader = new FShader { name = "Basic" };
}

public partial class FAtlasManager
{
    public Dictionary<string, FAtlasElement> elements = new Dictionary<string, FAtlasElement>();
    public List<string> loadedAtlases = new List<string>();
    // The element names that the stand-in's own sprites and the game's base atlases hold.
    public static readonly HashSet<string> baseElements = new HashSet<string> { "Futile_White", "pixel", "WormEye", "BodyA", "HipsA", "HeadA0", "LegsA0", "PlayerArm0", "OnTopOfTerrainHand", "FaceA0" };

    // Reads <mod folder>/<atlasPath>.txt, one element name a line, and registers each name.
    public void LoadAtlas(string atlasPath)
    {
        loadedAtlases.Add(atlasPath);
        // No texture is loaded, unlike Futile, which builds its elements from an atlas image and
        // its data file; an element here holds only its name.
        foreach (string name in System.IO.File.ReadAllLines(AssetManager.ResolveFilePath(atlasPath + ".txt")))
            if (name.Trim().Length > 0) elements[name.Trim()] = new FAtlasElement { name = name.Trim() };
    }
    public FAtlasElement GetElementWithName(string name)
    {
        if (!elements.TryGetValue(name, out var e) && baseElements.Contains(name)) elements[name] = e = new FAtlasElement { name = name };
        return e ?? throw new System.Exception("Couldn't find element named '" + name + "'");
    }
}

public partial class Futile
{
    public static FAtlasManager atlasManager = new FAtlasManager();
}

public static partial class VectorExtensions
{
    /// <summary>
    /// Drops z with no scaling, unlike Futile, which also converts pixels to points by its display
    /// scale.
    /// </summary>
    public static Vector2 ToVector2InPoints(this Vector3 v) => new Vector2(v.x, v.y);
}
