// Stands in for Futile's FLabel (text node), until the unity area provides it.
public partial class FLabel : FFacetNode
{
    public string text = "";
}
